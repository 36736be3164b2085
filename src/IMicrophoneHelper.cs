/*
 * Declares the microphone contract: recording and playback calls take an int time, and accessors
 * return Unity AudioClip objects.
 */
using UnityEngine;

public interface IMicrophoneHelper
{
	void Recording(int nTime);

	void Recording_Play(int nTime);

	void RecordingSound_Play(int nTime);

	void RecordingSound_Stop();

	bool GetMicCheck();

	AudioClip GetRecodingClip();

	AudioClip GetPlayClip();

	AudioClip SilenceGapAudioClip();

	void RecordingStop();

	void coroutineStop();
}
