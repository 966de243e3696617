/*
 * Sends Adobe Analytics screen and action events, each carrying the same two context values: the
 * airport from the shared header info and a login-status label. GetAdditionalInfos builds a new
 * dictionary on every call, so both values reflect the state at the moment of tracking.
 */
using System;
using System.Collections.Generic;
using BrateFen.Models;
using BrateFen.Utils;
using Com.Adobe.Mobile;
using Java.Lang;

namespace BrateFen.Droid
{
    public class AdobeTrackingManager
    {
		public AdobeTrackingManager() {
		}

		public static void TrackState(string screenName) {
			Analytics.TrackState(screenName, GetAdditionalInfos());
		}

		public static void TrackAction(string actionName) {
			Analytics.TrackAction(actionName, GetAdditionalInfos());
		}

		private static IDictionary<string, Java.Lang.Object> GetAdditionalInfos() {
			IDictionary<string, Java.Lang.Object> additionalInfos = new Dictionary<string, Java.Lang.Object>();
			additionalInfos.Add("valvofen.area", WSHeaderInfo.SharedInstance.Airport);
			var userLogged = SharedUtils.IsLoggedIn() ? "User Logged" : "User not logged";
			additionalInfos.Add("valvofen.login.status", userLogged);
			return additionalInfos;
		}
    }
}
