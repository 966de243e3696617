/*
 * Holds the text of one FAQ response, as a Java-bridged object.
 */
namespace BrateFen.Droid
{
	public class FaqResponse : Java.Lang.Object
	{
		public string ResponseText { get; set; }
	}
}
