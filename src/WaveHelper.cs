/*
 * Saves an AudioClip as a 16-bit PCM WAV file and reads back the loudest sample of such a file.
 * MicToWaveSave opens the file with 44 zero bytes reserved and writes the converted samples.
 * WriteHeader then seeks back and fills those bytes using the final file length, so the data must
 * be written before the header. GetMaxVolume skips the same 44 bytes and scans 16-bit values.
 */
using UnityEngine;

using System;
using System.IO;
using System.Text;
using System.Collections.Generic;


/*===========================================================================================================*/
public class WaveHelper
{
	private static int HEADER_SIZE = 44;
	/// <summary>
	/// Full path of the last file written, shared by all calls.
	/// </summary>
	private static string fullfilepath = "";
	
	//파장을 wave파일로 변경
	public static bool MicToWaveSave( string filepath, string filename, AudioClip clip, bool bFileCheckDel )
	{
		if( !filename.ToLower().EndsWith( ".wav" ) )
		{
			filename += ".wav";
		}
		
		fullfilepath = Path.Combine( filepath, filename );
		
		// With bFileCheckDel false an existing file is still replaced, since FileMode.Create
		// truncates it.
		if( bFileCheckDel && File.Exists(fullfilepath) )
		{
			File.Delete(fullfilepath);
		}
		
		using ( FileStream fileStream = CreateEmpty( fullfilepath ) )
		{
			ConvertAndWrite( fileStream, clip );
			WriteHeader( fileStream, clip );
		}
		
		return true;
	}

	private static FileStream CreateEmpty( string filepath )
	{
		FileStream fileStream = new FileStream( filepath, FileMode.Create );
		byte emptyByte = new byte();
		
		for ( int i = 0 ; i < WaveHelper.HEADER_SIZE ; i++ )
		{
			fileStream.WriteByte( emptyByte );
		}
		
		return fileStream;
	}
	
	private static void ConvertAndWrite( FileStream fileStream, AudioClip clip )
	{
		float[] samples = new float[ clip.samples * clip.channels ];
		
		clip.GetData( samples, 0 );
		
		short[] intData = new short[ samples.Length ];
		
		byte[] bytesData = new byte[ samples.Length * 2 ];
		
		int rescaleFactor = 32767;
		
		for( int index = 0 ; index < samples.Length ; index++ )
		{
			// Scales floats in the range -1 to 1 to 16-bit values; the cast truncates toward zero,
			// so 0.5 becomes 16383 and 1.0 becomes 32767.
			intData[ index ] = (short)(samples[ index ] * rescaleFactor);
			byte[] byteArr = new byte[2];
			byteArr = BitConverter.GetBytes( intData[ index ] );
			byteArr.CopyTo( bytesData, index * 2 );
		}
		
		fileStream.Write( bytesData, 0, bytesData.Length );
	}
	
	private static void WriteHeader( FileStream fileStream, AudioClip clip )
	{
		int hz = clip.frequency;
		int channels = clip.channels;
		int samples = clip.samples;
		
		fileStream.Seek( 0, SeekOrigin.Begin );
		
		Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
		fileStream.Write(riff, 0, 4);
		
		// The RIFF size is the total length minus the 8 bytes of "RIFF" and this field; one second
		// of mono 44100 Hz audio gives 44 + 88200 - 8 = 88236.
		byte[] chunkSize = BitConverter.GetBytes(fileStream.Length - 8);
		fileStream.Write(chunkSize, 0, 4);
		
		Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
		fileStream.Write(wave, 0, 4);
		
		Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
		fileStream.Write(fmt, 0, 4);
		
		byte[] subChunk1 = BitConverter.GetBytes(16);
		fileStream.Write(subChunk1, 0, 4);
		
		UInt16 two = 1;
		byte[] audioFormat = BitConverter.GetBytes(two);
		fileStream.Write(audioFormat, 0, 2);
		
		// GetBytes on an int yields four bytes and only the first two are written, which on a
		// little-endian platform hold the value's low half.
		byte[] numChannels = BitConverter.GetBytes(channels);
		fileStream.Write(numChannels, 0, 2);
		
		byte[] sampleRate = BitConverter.GetBytes(hz);
		fileStream.Write(sampleRate, 0, 4);
		
		// Bytes per second for 16-bit samples; 44100 Hz mono gives 88200.
		byte[] byteRate = BitConverter.GetBytes(hz * channels * 2);
		fileStream.Write(byteRate, 0, 4);
		
		UInt16 blockAlign = (ushort) (channels * 2);
		fileStream.Write(BitConverter.GetBytes(blockAlign), 0, 2);
		
		UInt16 bps = 16;
		byte[] bitsPerSample = BitConverter.GetBytes(bps);
		fileStream.Write(bitsPerSample, 0, 2);
		
		Byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");
		fileStream.Write(datastring, 0, 4);
		
		byte[] subChunk2 = BitConverter.GetBytes(samples * channels * 2);
		fileStream.Write(subChunk2, 0, 4);
		
		// Closes the stream here; the using block in MicToWaveSave then disposes it again.
		fileStream.Close();
	}
	
	//소리크기
	public static short GetMaxVolume ( string filepath )
	{
		using ( FileStream fileStream = new FileStream( filepath, FileMode.Open ) )
		{
			using ( BinaryReader reader = new BinaryReader( fileStream ) ) 
			{
				short max = short.MinValue;
				// skip the wave header
				reader.ReadBytes( HEADER_SIZE );
				
				// Stops when fewer than two bytes remain; a file with no data after the header
				// returns short.MinValue.
				while ( reader.BaseStream.Position + 1 < reader.BaseStream.Length )
				{
					short sample = reader.ReadInt16 ();
					max = Math.Max ( max, Math.Abs( sample ) );
				}
				
				return max;
			}
		}
	}
}
/*=======================================================*/
