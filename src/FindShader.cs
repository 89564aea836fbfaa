/*
 * On Awake, replaces each shared material's shader with the one Shader.Find returns for that
 * shader's name.
 */
using UnityEngine;
using System.Collections;

public class FindShader : MonoBehaviour
{
    private void Awake()
    {
        Renderer renderer = base.GetComponent <Renderer>();
        foreach (Material material in renderer.sharedMaterials)
        {
            material.shader = Shader.Find(material.shader.name);
        }
    }
}
