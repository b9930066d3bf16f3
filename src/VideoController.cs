/*
 * Drives a VideoPlayer by a play_mode string. Play, Pause and Stop call the player directly, while
 * the forward, reverse and back modes move the player's time by hand in each FixedUpdate. Once
 * time reaches either end of the clip, playback goes back to "stop" at speed 1.
 */
using UnityEngine;
using UnityEngine.Video;
[RequireComponent(typeof(VideoPlayer))]
public class VideoController : MonoBehaviour
{
	[SerializeField]
	VideoPlayer unity_video;

	bool isplaying;
	float play_speed = 1.0f;

	string play_mode = "stop";

	void Start()
	{
		// Calling Play and then Pause right away leaves the player paused at start-up.
		unity_video.Play();
		unity_video.Pause();
	}

	void FixedUpdate()
    {
		// "back" and "reverse" both step backwards. "play" and "pause" need no step here because
		// the player runs or holds by itself.
		switch (play_mode)
        {
			case "back":
				Reverse();
				break;

			case "forward":
				Forward();
				break;

			case "reverse":
				Reverse();
				break;

			default:
				break;
        }

		if (isplaying)
		{
            // Playback stops once time reaches 0 or the clip length.
            if(unity_video.time <= 0 || unity_video.time >= unity_video.clip.length)
			{
				isplaying = false;
				play_mode = "stop";
				// The speed goes back to 1 so the next Play or Back does not keep an older speed.
				play_speed = 1.0f;
			}
		}
    }

	public void Play()
    {
		play_speed = 1.0f;
		isplaying = true;
		play_mode = "play";
		unity_video.Play();
    }

	public void Back()
    {
		isplaying = true;
		// Back jumps to the end of the clip and steps backwards at the current play_speed.
		unity_video.time = unity_video.clip.length;
		play_mode = "back";
	}

	public void PlayForward(float speed)
	{
		isplaying = true;
		play_speed = speed;
		play_mode = "forward";
	}

	public void PlayReverse(float speed)
    {
		isplaying = true;
		play_speed = speed;
		play_mode = "reverse";
	}

	public void Pause()
	{
		isplaying = false;
		play_mode = "pause";
		unity_video.Pause();

	}

	public void Stop()
    {
		play_speed = 1.0f;
		isplaying = false;
		play_mode = "stop";
		unity_video.Stop();
	}

	void Forward()
    {
		if(!isplaying)
        {
			return;
        }

		// Inside FixedUpdate, deltaTime is the fixed step. For example, a step of 0.02 s at speed
		// 2 moves 0.04 s of video per step.
		unity_video.time += Time.deltaTime * play_speed;
	}

	void Reverse()
    {
		if (!isplaying)
		{
			return;
		}

		unity_video.time -= Time.deltaTime * play_speed;
	}
}
