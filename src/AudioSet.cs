/*
 * Asset holding audio clips; randomClip returns a uniformly picked one and needs at least one
 * clip.
 */
using UnityEngine;

[CreateAssetMenu]
public class AudioSet : ScriptableObject
{
	public AudioClip[] clips;

	public AudioClip randomClip
	{
		get 
		{
			return clips[Random.Range(0, clips.Length)];
		}
	}
}
