using NAudio.Wave;
using NLayer;

/// <summary>
/// MP3 파일을 WAV 파일로 변환 (ContentsHelper.Mp3ToWav 용). NLayer decodes the MP3 and NAudio's
/// WaveFileWriter writes 16-bit PCM with the MP3's sample rate and channels.
/// </summary>
public static class Mp3Converter
{
    public static void decodeToWave(string src, string dst)
    {
        using (MpegFile mpegFile = new MpegFile(src))
        using (WaveFileWriter writer = new WaveFileWriter(dst, new WaveFormat(mpegFile.SampleRate, 16, mpegFile.Channels)))
        {
            float[] buffer = new float[4096];
            int read;
            while ((read = mpegFile.ReadSamples(buffer, 0, buffer.Length)) > 0)
            {
                writer.WriteSamples(buffer, 0, read);
            }
        }
    }
}
