/*
 * When started, in edit mode too, sets every child UILabel, inactive ones included, to the
 * "yuehei" font from Resources.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RecoverLabelFont : MonoBehaviour
{
    void Start()
    {
        UILabel[] labels = GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].trueTypeFont = Resources.Load<Font>("yuehei");
        }
    }
}
