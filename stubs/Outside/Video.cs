// Video lookup stand-in: the video server is not reached. RequestVideo gives a local address for
// the id and quality.
public class YoutubeVideo
{
	public static readonly YoutubeVideo Instance = new YoutubeVideo ();

	public string RequestVideo (string id, int quality)
	{
		return "videos/" + id + "-" + quality + "p.mp4";
	}
}
