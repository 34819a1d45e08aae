/*
 * A component whose Start, Update and Awake methods are all empty, so it has no effect.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class GPServices : MonoBehaviour
{
    public virtual void Start() { }
    public virtual void Update() { }
    public virtual void Awake() { }
}
