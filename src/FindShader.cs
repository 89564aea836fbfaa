using UnityEngine;
using global::System.Collections;

public class FindShader : MonoBehaviour
{
    public FindShader()
    {
    }

    private void Awake()
    {
        Renderer component = base.GetComponent <Renderer>();
        foreach (Material material in component.sharedMaterials)
        {
            // Re-resolves each shader by name, which changes the shared material for every user.
            material.shader = Shader.Find(material.shader.name);
        }
    }
}
