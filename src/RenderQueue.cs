/*
 * Keeps this renderer's shared material on the chosen render queue, checking every frame in edit
 * and play mode; Start applies it at once by calling Update.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class RenderQueue : MonoBehaviour
{
    public bool runOnlyOnce;
    public int renderQueue = 4000;

    private void Start()
    {
        Update();
    }

    private void Update()
    {
        if (base.GetComponent <Renderer>() != null && base.GetComponent <Renderer>().sharedMaterial != null)
        {
            base.GetComponent <Renderer>().sharedMaterial.renderQueue = this.renderQueue;
        }
        // runOnlyOnce disables the component only in play mode, so in the editor it keeps
        // applying.
        if (this.runOnlyOnce && Application.isPlaying)
        {
            base.enabled = false;
        }
    }
}
