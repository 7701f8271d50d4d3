/*
 * Holds one or more voice clips with a pitch range and a duration. Constructors without a duration
 * use the first clip's length, so the array versions need at least one clip. Constructors without
 * pitch set both bounds to 1.
 */
using UnityEngine;

public class DialogueVoiceObject {
	public AudioClip[] voices;
	bool animalese;
	public float pitchMax, pitchMin;
	public float duration;

	public DialogueVoiceObject(AudioClip v){
		voices = new AudioClip[]{ v};
		pitchMax = 1;
		pitchMin = 1;
		duration = v.length;
	}

	public DialogueVoiceObject(AudioClip v, float min, float max){
		voices = new AudioClip[]{ v };
		pitchMin = min;
		pitchMax = max;
		duration = v.length;
	}

	public DialogueVoiceObject(AudioClip v, float min, float max, float dur){
		voices = new AudioClip[]{ v };
		pitchMin = min;
		pitchMax = max;
		duration = dur;
	}

	public DialogueVoiceObject(AudioClip[] v){
		voices = v;
		pitchMax = 1;
		pitchMin = 1;
		duration = v[0].length;
	}

	public DialogueVoiceObject(AudioClip[] v, float min, float max){
		voices = v;
		pitchMin = min;
		pitchMax = max;
		duration = v[0].length;
	}

	public DialogueVoiceObject(AudioClip[] v, float min, float max, float dur){
		voices = v;
		pitchMin = min;
		pitchMax = max;
		duration = dur;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so any index from 0 to Length-1 can be
	/// picked; an empty array yields null.
	/// </summary>
	public AudioClip GetVoice(){
		if(voices.Length == 0){ return null; }
		return voices [Random.Range (0, voices.Length)];
	}
}
