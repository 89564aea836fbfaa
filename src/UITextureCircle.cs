/*
 * Holds a public UITexture reference, selftexture, and its Awake has an empty body.
 */
using UnityEngine;

public class UITextureCircle : MonoBehaviour
{
	public UITexture selftexture;
	public void Awake()
	{
	}
}
