/*
 * Moves the camera each frame toward the average position of the active characters, closing a
 * fraction of the gap per second and keeping it inside a fixed box. The character list is gathered
 * once in Awake. Every LateUpdate rebuilds the followed list from whichever characters are active
 * at that moment and then averages their positions. Running in LateUpdate means the camera follows
 * positions after that frame's movement updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Characters;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// A transform and its share of the camera's weighted average. Every entry built here has weight 1,
/// so the average is a plain mean.
/// </summary>
[Serializable]
public struct FollowedObject
{
    public Transform Transform;
    public float Weight;
}

public class CameraController : MonoBehaviour
{
    [SerializeField] private float followFactor = .9f;
    private List<CharacterMovement> _characterMovements;
    private List<FollowedObject> _followedObjects;

    private void Awake()
    {
        _characterMovements = FindObjectsOfType<CharacterMovement>().ToList();
        _followedObjects = new List<FollowedObject>();
    }

    private void LateUpdate()
    {
        UpdateFollowed();

        float allWeights = 0;
        Vector2 xyTimeWeights = Vector2.zero;
        foreach (FollowedObject followed in _followedObjects)
        {
            allWeights += followed.Weight;
            xyTimeWeights += (Vector2)followed.Transform.position * followed.Weight;
        }

        Vector2 positionToSet = xyTimeWeights / allWeights;

        if (_followedObjects.Count > 0)
        {
            // Moves followFactor times the gap per second, scaled by frame time. With 0.9 and a
            // 2-unit gap the camera starts at about 1.8 units per second and slows as the gap
            // closes.
            transform.position += new Vector3((positionToSet.x - transform.position.x) * followFactor,
                (positionToSet.y - transform.position.y) * followFactor, 0) * Time.deltaTime;
            // Only x and y are clamped; z is kept so the camera stays at its depth.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -3.7f, 3.4f),
                Mathf.Clamp(transform.position.y, -3.3f, 3.4f), transform.position.z);
        }
    }

    private void UpdateFollowed()
    {
        _followedObjects.Clear();

        foreach (CharacterMovement characterMovement in _characterMovements)
        {
            if (characterMovement.IsActive)
            {
                _followedObjects.Add(new FollowedObject { Transform = characterMovement.transform, Weight = 1 });
            }
        }
    }
}
