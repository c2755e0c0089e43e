// Stand-in for the Scaleform GFx Unity integration: the parameters a movie is created with.
namespace Scaleform
{
	public class SFMovieCreationParams
	{
		/// <summary>The swf file name, e.g. "Title.swf".</summary>
		public string MovieName;

		public SFMovieCreationParams(string swfFileName)
		{
			MovieName = swfFileName;
		}
	}
}
