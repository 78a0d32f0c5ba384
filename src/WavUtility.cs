/*
 * Converts between AudioClip samples and 16-bit PCM WAV bytes with a 44-byte header. FromAudioClip
 * writes the header fields in order, and ToAudioClip reads them back at fixed offsets.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// AudioClip与16位PCM的WAV文件互转
/// </summary>
public static class WavUtility
{
    public static byte[] FromAudioClip(AudioClip clip)
    {
        float[] samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        int datalength = samples.Length * 2;
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size counts everything after this field: 36 header bytes plus the data. For
            // example, 1000 samples give 2000 data bytes and a size of 2036.
            writer.Write(36 + datalength);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)clip.channels);
            writer.Write(clip.frequency);
            // Byte rate: 8000 Hz mono gives 16000 bytes per second, and the block align written
            // next is 2.
            writer.Write(clip.frequency * clip.channels * 2);
            writer.Write((short)(clip.channels * 2));
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(datalength);
            foreach (float sample in samples)
            {
                // Clamping first stops overloud samples from wrapping around; -1 maps to -32767.
                writer.Write((short)(Mathf.Clamp(sample, -1f, 1f) * short.MaxValue));
            }
            writer.Flush();
            return stream.ToArray();
        }
    }

    /// <summary>
    /// 读FromAudioClip写出的WAV(fmt块紧跟在RIFF头后)
    /// </summary>
    public static AudioClip ToAudioClip(byte[] fileBytes)
    {
        int channels = BitConverter.ToInt16(fileBytes, 22);
        int frequency = BitConverter.ToInt32(fileBytes, 24);
        // Offsets 22, 24 and 40 hold the channel count, sample rate and data size in the canonical
        // header, and samples start at byte 44.
        int datalength = BitConverter.ToInt32(fileBytes, 40);
        float[] samples = new float[datalength / 2];
        for (int i = 0; i < samples.Length; i++)
        {
            samples[i] = BitConverter.ToInt16(fileBytes, 44 + i * 2) / (float)short.MaxValue;
        }
        // AudioClip.Create takes frames per channel, so 2000 interleaved stereo samples give 1000.
        AudioClip clip = AudioClip.Create("wav", samples.Length / channels, channels, frequency, false);
        clip.SetData(samples, 0);
        return clip;
    }
}
