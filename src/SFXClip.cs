/*
 * Asset listing interchangeable clips. Clip returns a random one, or null when the array is empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SFXClipData")]
public class SFXClip:ScriptableObject{
	public AudioClip[] Clips;

	public AudioClip Clip{
		get{
			if(Clips.Length==0)return null;
			return Clips.RandomElement();
		}
	}
}
