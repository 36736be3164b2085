/*
 * Writes an AudioClip as a 16-bit PCM WAV file under the recording folder, and can trim quiet
 * samples from a clip's ends. Saving first reserves a 44-byte blank header and appends the
 * converted sample data. It then seeks back and fills in the header, because the RIFF size field
 * is taken from the finished stream length. Trimming copies the samples into a list, cuts leading
 * and trailing values at or below the threshold, and builds a new clip from what remains.
 */
using System;
using System.IO;
using UnityEngine;

public static class SaveToWav
{
	/// <summary>
	/// Size of the RIFF, fmt and data chunk headers that CreateEmpty reserves and WriteHeader later
	/// overwrites.
	/// </summary>
	const int HEADER_SIZE = 44;
	public static bool Save(string filename, AudioClip clip)
	{
		string dirPath = Consts.contentsRootPath + "voca_record" + Path.DirectorySeparatorChar;
		string filepath = Path.Combine(dirPath, filename);
		Directory.CreateDirectory(Path.GetDirectoryName(filepath));
		
		// Any exception while writing is reported only as a false return.
		try
		{
			using (FileStream fileStream = CreateEmpty(filepath))
			{
				ConvertAndWrite(fileStream, clip);
				// The header has to come after the data, since its chunk size is fileStream.Length
				// - 8.
				WriteHeader(fileStream, clip);
			}
			
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
	public static AudioClip TrimSilence(AudioClip clip, float min)
	{
		// clip.samples counts frames per channel, so the buffer holds frames times channels.
		float[] samples = new float[clip.samples * clip.channels];  
		
		clip.GetData(samples, 0);
		
		return TrimSilence(new System.Collections.Generic.List<float>(samples), min, clip.channels, clip.frequency);
	}
	
	public static AudioClip TrimSilence(System.Collections.Generic.List<float> samples, float min, int channels, int hz)
	{
		return TrimSilence(samples, min, channels, hz, false, false);
	}
	
	public static AudioClip TrimSilence(System.Collections.Generic.List<float> samples, float min, int channels, int hz, bool _3D, bool stream)
	{
		int i;
		// If no sample exceeds min, i ends at Count and the whole list is removed.
		for(i=0; i < samples.Count; i++)
		{
			if(Mathf.Abs(samples[i]) > min)
			{
				break;
			}
		}
		samples.RemoveRange(0, i);
		
		// Index 0 is never tested. After the first cut it is already the first loud sample, so it
		// always survives; an empty list gives i = -1 and removes nothing.
		for(i=samples.Count - 1; i > 0; i--)
		{
			if(Mathf.Abs(samples[i]) > min)
			{
				break;
			}
		}
		// Removal starts just after the last loud sample, so that sample is kept.
		samples.RemoveRange(i + 1, samples.Count - i - 1);
		
		AudioClip clip = AudioClip.Create("TempClip", samples.Count, channels, hz, _3D, stream);
		clip.SetData(samples.ToArray(), 0);
		
		return clip;
	}
	
	static FileStream CreateEmpty(string filepath)
	{
		FileStream fileStream = new FileStream(filepath, FileMode.Create);
		byte emptyByte = new byte();
		
		for(int i = 0; i < HEADER_SIZE; i++)
		{
			fileStream.WriteByte(emptyByte);
		}
		
		return fileStream;
	}
	
	static void ConvertAndWrite(FileStream fileStream, AudioClip clip)
	{
		float[] samples = new float[clip.samples * clip.channels];
		
		clip.GetData(samples, 0);
		
		Int16[] intData = new Int16[samples.Length];
		//converting in 2 float[] steps to Int16[], //then Int16[] to Byte[]
		
		Byte[] bytesData = new Byte[samples.Length * 2];
		//bytesData array is twice the size of
		//dataSource array because a float converted in Int16 is 2 bytes.
		
		int rescaleFactor = Int16.MaxValue; //to convert float to Int16
		
		for (int i = 0; i < samples.Length; i++)
		{
			// A full-scale 1.0 maps to 32767, and 0.5 becomes 16383 because the cast truncates.
			intData[i] = (short)(samples[i] * rescaleFactor);
			Byte[] byteArr = new Byte[2];
			byteArr = BitConverter.GetBytes(intData[i]);
			byteArr.CopyTo(bytesData, i * 2);
		}

		fileStream.Write(bytesData, 0, bytesData.Length);
	}
	
	static void WriteHeader(FileStream fileStream, AudioClip clip)
	{
		int hz = clip.frequency;
		int channels = clip.channels;
		int samples = clip.samples;
		
		fileStream.Seek(0, SeekOrigin.Begin);
		
		Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
		fileStream.Write(riff, 0, 4);
		
		Byte[] chunkSize = BitConverter.GetBytes(fileStream.Length - 8);
		fileStream.Write(chunkSize, 0, 4);
		
		Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
		fileStream.Write(wave, 0, 4);
		
		Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
		fileStream.Write(fmt, 0, 4);
		
		Byte[] subChunk1 = BitConverter.GetBytes(16);
		fileStream.Write(subChunk1, 0, 4);
		
		UInt16 one = 1;
		
		Byte[] audioFormat = BitConverter.GetBytes(one);
		fileStream.Write(audioFormat, 0, 2);
		
		// GetBytes on an int gives four bytes, and only the first two are written here.
		Byte[] numChannels = BitConverter.GetBytes(channels);
		fileStream.Write(numChannels, 0, 2);
		
		Byte[] sampleRate = BitConverter.GetBytes(hz);
		fileStream.Write(sampleRate, 0, 4);
		
		Byte[] byteRate = BitConverter.GetBytes(hz * channels * 2); // sampleRate * bytesPerSample*number of channels, here 44100*2*2
		fileStream.Write(byteRate, 0, 4);
		
		UInt16 blockAlign = (ushort)(channels * 2);
		fileStream.Write(BitConverter.GetBytes(blockAlign), 0, 2);
		
		UInt16 bps = 16;
		Byte[] bitsPerSample = BitConverter.GetBytes(bps);
		fileStream.Write(bitsPerSample, 0, 2);
		
		Byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");
		fileStream.Write(datastring, 0, 4);
		
		// Data size in bytes is frames times channels times 2; for example, 44100 stereo frames
		// give 176400.
		Byte[] subChunk2 = BitConverter.GetBytes(samples * channels * 2);
		fileStream.Write(subChunk2, 0, 4);
	}
}
