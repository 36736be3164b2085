using System.Collections.Generic;
using System.IO;
using NLayer;
using UnityEngine;

/// <summary>
/// MP3 데이터를 AudioClip 으로 변환 (MP3Player 용). NLayer decodes the MP3 bytes to float samples,
/// which AudioClip.Create + SetData hand to the AudioSource.
/// </summary>
public static class NAudioPlayer
{
    public static AudioClip FromMp3Data(byte[] data)
    {
        using (MemoryStream mp3Stream = new MemoryStream(data))
        using (MpegFile mpegFile = new MpegFile(mp3Stream))
        {
            List<float> samples = new List<float>();
            float[] buffer = new float[4096];
            int read;
            while ((read = mpegFile.ReadSamples(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < read; i++)
                {
                    samples.Add(buffer[i]);
                }
            }

            // lengthSamples counts frames: one sample per channel.
            AudioClip audioClip = AudioClip.Create("mp3", samples.Count / mpegFile.Channels, mpegFile.Channels, mpegFile.SampleRate, false);
            audioClip.SetData(samples.ToArray(), 0);
            return audioClip;
        }
    }
}
