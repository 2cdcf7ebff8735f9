/*
 * Plays one configured sound id through SoundManager when the object starts.
 */
using UnityEngine;

public class BgSound : MonoBehaviour
{
    [SerializeField] private string _sound = string.Empty;

    private void Start()
    {
        SoundManager.PlaySound(_sound);
    }
}
