/*
 * Turns the playing source's spectrum into eight smoothed band levels, which GetFreq and
 * GetAvgFreq return.
 */
using UnityEngine;

public class MusicAnalyzer : MonoBehaviour
{
	public static MusicAnalyzer			Instance = null;
	
	public float	sampleRate		= 256;
	public float	timeSpace		= 0.05f;
	
	public AudioListener	listener;
	public AudioSource		source;
	
	private float[] curFreq		= new float[8];
	
	private float[] samples;
	private float[] needFreq	= new float[8];
	private int		numSamples;
	
	private float	lastRoadFreq;
	
	void Awake	()	{ Instance = this; }
	void Start	()
	{
		numSamples	= 512;
		samples		= new float[numSamples];
	}
	
	void Update()
	{
		if (!source.audio.isPlaying) return;
		
		source.audio.GetSpectrumData(samples, 0, FFTWindow.Hanning);
		
		int n = 0;
		
		// Band i sums 2^(i+1) bins, widths 2 to 256, covering 510 of 512 bins. Each sum is divided
		// by 512, not by its width.
		for (int i = 0; i < 8; i++) {
			float x = 0;
			int s = (int)(Mathf.Pow(2, i) * 2);
			for (int j = 0; j < s; j++) {
				x += samples[n];
				n++;
			}
			x /= numSamples;
			
			needFreq[i] = x * 10000;
		}
		
		for (int i = 0; i < needFreq.Length; i++) {
			// Eases toward the new level at 5 per second; at 60 fps each frame closes about 8% of
			// the gap.
			curFreq[i] += (needFreq[i] - curFreq[i]) * Time.deltaTime * 5;
		}
	}
	
	public float GetAvgFreq()
	{
		float avg = 0;
		foreach (float f in curFreq)
			avg += f;
		avg /= curFreq.Length;
		
		return avg;
	}
	
	/// <summary>
	/// i must be 0–7.
	/// </summary>
	public float GetFreq(int i)
	{
		return curFreq[i];
	}
}
