/*
 * Holds the score and unlocks achievements as it rises. Every write to ScoreValue checks each
 * locked achievement, then marks and queues the ones whose threshold is met. One coroutine at a
 * time drains the queue, logging each achievement's text and waiting three seconds before the
 * next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameManager
{
    [Serializable]
    public class Achievement
    {
        public int ScoreNeeded;
        public string Text;
        /// <summary>
        /// Set once the achievement is reached and never cleared here, so each achievement is
        /// queued at most once.
        /// </summary>
        public bool Unlocked;
    }

    public class ScoreManager : MonoBehaviour
    {
        private int _scoreValue;
        [SerializeField] private Achievement[] _achievements;
        private bool _isDequeuing;
        private Queue<Achievement> _achievementsUnlockedQueue = new Queue<Achievement>();

        public int ScoreValue
        {
            get { return _scoreValue; }
            set
            {
                _scoreValue = value;
                CheckForAchievement();
            }
        }

        private void CheckForAchievement()
        {
            foreach (Achievement achievement in _achievements)
            {
                if (ScoreValue >= achievement.ScoreNeeded && !achievement.Unlocked)
                {
                    achievement.Unlocked = true;
                    _achievementsUnlockedQueue.Enqueue(achievement);
                    // The flag stops a second drain coroutine from starting; new entries join the
                    // queue of the one already running.
                    if (!_isDequeuing)
                    {
                        StartCoroutine(DequeueAchievements());
                    }
                }
            }
        }

        private IEnumerator DequeueAchievements()
        {
            _isDequeuing = true;
            while (_achievementsUnlockedQueue.Count > 0)
            {
                Debug.Log(_achievementsUnlockedQueue.Dequeue().Text);
                yield return new WaitForSeconds(3f);
            }

            _isDequeuing = false;
        }
    }
}
