/*
 * One FAQ question and its list of responses, as a Java-bridged object.
 */
using System.Collections.Generic;

namespace BrateFen.Droid
{
	public class FaqQuestionGroup : Java.Lang.Object
	{
		public string Question { get; set; }

		public List<FaqResponse> Responses { get; set; }
	}
}
