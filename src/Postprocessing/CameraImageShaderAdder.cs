/*
 * Runs the camera's rendered image through a material each frame, including in the editor, before
 * it reaches the screen.
 */
using UnityEngine;

namespace Postprocessing
{
    [ExecuteInEditMode]
    public class CameraImageShaderAdder : MonoBehaviour
    {
        [SerializeField] private Material materialToAdd;

        private void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            Graphics.Blit(src, dest, materialToAdd);
        }
    }
}
