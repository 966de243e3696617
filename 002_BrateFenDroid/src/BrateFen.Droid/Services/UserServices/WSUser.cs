/*
 * Wraps the user-account web endpoints: password, Facebook and touch logins, touch registration,
 * logout, sign-up, and profile read and update. Every call follows one pattern: it packs its
 * arguments into a tuple or request object, serializes that to JSON, and sends it through the
 * inherited callAsync or callAsyncGet. Connectivity, timeout and other exceptions are turned into
 * error responses instead of being rethrown. The response body is then read by one of the
 * parseJsonResponse helpers. The three login calls also copy the session tokens from the body onto
 * the returned User.
 */
using System;
using BrateFen.Models;
using Newtonsoft.Json;
using BrateFen.Utils;
using System.Threading.Tasks;
using BrateFen.Exceptions;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace BrateFen.Services.UserServices
{
	public class WSUser : WebService
	{
		const string RESOURCE_LOGIN = "/login";
		const string RESOURCE_LOGOUT = "/logout";
		const string RESOURCE_REGISTER = "/user-registration";
		/// <summary>
		/// The two placeholders are filled with the language and the airport from
		/// WSHeaderInfo.SharedInstance. The two-step and one-shot registration calls all post to
		/// this same path.
		/// </summary>
		const string RESOURCE_REGISTER_NEW = "/{0}/{1}/user-registration-v3";
		const string RESOURCE_FB_LOGIN = "/facebook-login";
		/// <summary>
		/// Placeholders in order: language, airport, then the user id passed as the userId query
		/// value.
		/// </summary>
		const string RESOURCE_USERINFO_PROFILE = "/user-info/profile/{0}/{1}?userId={2}";
		const string RESOURCE_UPDATEPROFILE = "/user-info/update-profile";
		const string RESOURCE_REGISTER_WITH_TOUCH = "/touch-id/register";
		const string RESOURCE_LOGIN_WITH_TOUCH = "/login-with-touch";

		public WSUser() : base(0)
		{
		}

		/// <summary>
		/// Posts the username, password and ShowProfile flag in that order. The order matters
		/// because the tuple carries no field names.
		/// </summary>
		public async Task<Response<User>> LoginSEA(string Username, string Password, bool ShowProfile)
		{
			var parameters = new Tuple<string, string, bool>(Username, Password, ShowProfile);

			string payload = JsonConvert.SerializeObject(parameters);

			string resp;
			// The catch clauses run from specific to general. ConnectivityException and
			// RequestTimedOutException each get their own error response, and anything else falls
			// to manageException. Exception must stay last, or the compiler rejects the earlier
			// clauses as unreachable.
			try
			{
				resp = await callAsync(RESOURCE_LOGIN, payload, RestSharp.DataFormat.Json, Method.POST, 20, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<User>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<User>(re);
			}
			catch (Exception ex)
			{
				return manageException<User>(ex);
			}



			// The tokens sit beside "user" in the body rather than inside it, so each is parsed on
			// its own. A missing or failed token leaves that User property as the parsed user had
			// it.
			var token = parseJsonResponse<string>(resp, "token");
			var tokenEshop = parseJsonResponse<string>(resp, "token_eshop");

			// The returned response's Error state comes only from parsing "user". Token parse
			// failures are ignored rather than reported.
			var u = parseJsonResponse<User>(resp, "user");
			if (!token.Error)
				u.Value.Token = token.Value;

			if (!tokenEshop.Error)
				u.Value.TokenEshop = tokenEshop.Value;

			return u;
		}

		/// <summary>
		/// Same flow as LoginSEA against the Facebook endpoint, with the Facebook id in place of
		/// the password.
		/// </summary>
		public async Task<Response<User>> LoginFB(string Username, string FacebookId, bool ShowProfile)
		{
			var parameters = new Tuple<string, string, bool>(Username, FacebookId, ShowProfile);

			string payload = JsonConvert.SerializeObject(parameters);

			string resp;
			try
			{
				resp = await callAsync(RESOURCE_FB_LOGIN, payload, RestSharp.DataFormat.Json, Method.POST, 20, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<User>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<User>(re);
			}
			catch (Exception ex)
			{
				return manageException<User>(ex);
			}

			var token = parseJsonResponse<string>(resp, "token");
			var tokenEshop = parseJsonResponse<string>(resp, "token_eshop");

			var u = parseJsonResponse<User>(resp, "user");
			if (!token.Error)
				u.Value.Token = token.Value;

			if (!tokenEshop.Error)
				u.Value.TokenEshop = tokenEshop.Value;

			return u;
		}

		/// <summary>
		/// Same flow as the other logins, but the payload is the whole request object serialized as
		/// it is.
		/// </summary>
		public async Task<Response<User>> LoginWithTouch(LoginWithTouchRequest req)
		{
			var payload = JsonConvert.SerializeObject(req);

			string resp;

			try
			{
				resp = await callAsync(RESOURCE_LOGIN_WITH_TOUCH, payload, RestSharp.DataFormat.Json, Method.POST, 20, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<User>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<User>(re);
			}
			catch (Exception ex)
			{
				return manageException<User>(ex);
			}

			var token = parseJsonResponse<string>(resp, "token");
			var tokenEshop = parseJsonResponse<string>(resp, "token_eshop");

			var u = parseJsonResponse<User>(resp, "user");
			if (!token.Error)
				u.Value.Token = token.Value;

			if (!tokenEshop.Error)
				u.Value.TokenEshop = tokenEshop.Value;

			return u;
		}

		/// <summary>
		/// Passes a null field, so the GenericResponse is taken from the body by the generic helper
		/// rather than from a named field.
		/// </summary>
		public async Task<Response<GenericResponse>> RegisterTouchId(RegisterTouchIdRequest req)
		{
			var payload = JsonConvert.SerializeObject(req);

			string resp;

			try
			{
				resp = await callAsync(RESOURCE_REGISTER_WITH_TOUCH, payload, RestSharp.DataFormat.Json, Method.POST, 20, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<GenericResponse>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<GenericResponse>(re);
			}
			catch (Exception ex)
			{
				return manageException<GenericResponse>(ex);
			}

			return parseJsonResponse<GenericResponse>(resp, null);
		}

		/// <summary>
		/// Reads a status-style reply into a bool. An "error" object in the body wins and fills
		/// CodeError and MessageError from its "code" and "message". Otherwise the named field
		/// decides the value. JObject.Parse runs outside the callers' try blocks, so a body that is
		/// not a JSON object raises to the caller instead of becoming an error response.
		/// </summary>
		protected Response<bool> parseJsonResponse(string resp, string field)
		{
			Response<bool> res = new Response<bool>();
			JObject jObject = JObject.Parse(resp);


			if (jObject["error"] != null)
			{
				res.Error = true;

				res.CodeError = jObject["error"]["code"].ToString();
				res.MessageError = jObject["error"]["message"].ToString();
			}
			else
			{
				res.Error = false;
				// The comparison ignores case through ToUpper. For example, "ok" and "Ok" give
				// true, while "KO" or "error" give false. The field must be present, because its
				// ToString is called directly.
				res.Value = jObject[field].ToString().ToUpper().Equals("OK");
			}
			return res;
		}

		/// <summary>
		/// First of two registration calls to the same endpoint. The leading 1 marks the step, so
		/// the server can tell it from the second call's 2.
		/// </summary>
		public async Task<Response<bool>> RegisterFirstStep(User user)
		{
			// Email and password each appear twice, in consecutive positions. The trailing "app"
			// names the client channel, and it also closes the second-step and one-shot payloads.
			var requestFirstStep = new Tuple<int, string, string, string, string, string, string, string, string, string, string>(
				1,
				user.FirstName,
				user.LastName,
				user.Gender,
				user.Country,
				user.ZipCode,
				user.Email,
				user.Email,
				user.Password,
				user.Password,
				"app"
			);
			var payload = JsonConvert.SerializeObject(requestFirstStep);

			string resp;

			try
			{
				// The endpoint is built inside the try, so a failure while formatting it also
				// becomes an error response.
				var regEndpoint = string.Format(RESOURCE_REGISTER_NEW, WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);

				resp = await callAsync(regEndpoint, payload, RestSharp.DataFormat.Json, Method.POST, 0, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<bool>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<bool>(re);
			}
			catch (Exception ex)
			{
				return manageException<bool>(ex);
			}

			return parseJsonResponse(resp, "status");
		}

		public async Task<Response<bool>> RegisterSecondStep(User user)
		{
			// The card flag is derived, not stored. For example, a NumeroCardVMP of null or ""
			// sends false, while "123" sends true.
			var requestSecondStep = new Tuple<int, bool, string, bool, string, string>(
				2,
				user.CheckVMP,
				user.NumeroTelepass,
				!string.IsNullOrEmpty(user.NumeroCardVMP),
				user.NumeroCardVMP,
				"app"
			);
			var payload = JsonConvert.SerializeObject(requestSecondStep);

			string resp;

			try
			{
				var regEndpoint = string.Format(RESOURCE_REGISTER_NEW, WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);

				resp = await callAsync(regEndpoint, payload, RestSharp.DataFormat.Json, Method.POST, 0, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<bool>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<bool>(re);
			}
			catch (Exception ex)
			{
				return manageException<bool>(ex);
			}

			return parseJsonResponse(resp, "status");
		}

		/// <summary>
		/// One-call registration that sends the first-step and second-step fields together without
		/// a step number. It adds the consent flags and FBId. It passes 30 and 1 to callAsync,
		/// where the step calls pass 0 and 3.
		/// </summary>
		public async Task<Response<bool>> Register(User user)
		{
			var requestFirstStep = new Tuple<string, string, string, string, string, string, string, string, string, bool, string, bool, string, bool, bool, bool, bool, string, string>(
				user.FirstName,
				user.LastName,
				user.Gender,
				user.Country,
				user.ZipCode,
				user.Email,
				user.Email,
				user.Password,
				user.Password,
				user.CheckVMP,
				user.NumeroTelepass,
				!string.IsNullOrEmpty(user.NumeroCardVMP),
				user.NumeroCardVMP,
				user.Privacy1,
				user.Privacy2,
				user.Privacy3,
				user.Privacy5,
				user.FBId,
				"app"
			);
			var payload = JsonConvert.SerializeObject(requestFirstStep);

			string resp;

			try
			{
				var regEndpoint = string.Format(RESOURCE_REGISTER_NEW, WSHeaderInfo.SharedInstance.Language, WSHeaderInfo.SharedInstance.Airport);

				resp = await callAsync(regEndpoint, payload, RestSharp.DataFormat.Json, Method.POST, 30, 1, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<bool>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<bool>(re);
			}
			catch (Exception ex)
			{
				return manageException<bool>(ex);
			}

			return parseJsonResponse(resp, "status");
		}

		/// <summary>
		/// Delegates to WebServiceFB. Nothing here catches its exceptions, and the bytes are
		/// returned as it produced them.
		/// </summary>
		public async Task<byte[]> SaveUserImageFB(User user, ImageFBSize size)
		{
			WebServiceFB fb = new WebServiceFB();
			return await fb.getImage(user, size);
		}

		public async Task<Response<GenericResponse>> Logout(string UserId)
		{
			var parameters = new Tuple<string>(UserId);

			string payload = JsonConvert.SerializeObject(parameters);

			string resp;

			try
			{
				resp = await callAsync(RESOURCE_LOGOUT, payload, RestSharp.DataFormat.Json, Method.POST, 0, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<GenericResponse>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<GenericResponse>(re);
			}
			catch (Exception ex)
			{
				return manageException<GenericResponse>(ex);
			}

			// The GenericResponse is read from the "result" field rather than from "status".
			return parseJsonResponse<GenericResponse>(resp, "result");
		}

		public async Task<Response<User>> RetrieveUserInfoProfile(string UserId)
		{
			string json;

			try
			{
				// The airport comes from stored preferences, falling back to "MXP" when none is
				// saved. The registration calls take it from WSHeaderInfo.SharedInstance instead,
				// so the two sources can differ.
				var query = string.Format(RESOURCE_USERINFO_PROFILE, infoHeader.Language, NewPreferences.GetPreference<string>("UserAirport", "MXP"), UserId);
				json = await callAsyncGet(query, 0, RestSharp.DataFormat.Json);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<User>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<User>(re);
			}
			catch (Exception ex)
			{
				return manageException<User>(ex);
			}

			return parseJsonResponse<User>(json, "user");
		}

		/// <summary>
		/// Sends the profile fields keyed by UserID, without the password or loyalty fields, and
		/// reads the outcome through the "status" check.
		/// </summary>
		public async Task<Response<bool>> UpdateProfile(User user)
		{
			var requestFirstStep = new Tuple<string, string, string, string, string, string, string>(
				user.UserID,
				user.FirstName,
				user.LastName,
				user.Gender,
				user.Country,
				user.ZipCode,
				user.Email
			);
			var payload = JsonConvert.SerializeObject(requestFirstStep);

			string resp;

			try
			{
				resp = await callAsync(RESOURCE_UPDATEPROFILE, payload, RestSharp.DataFormat.Json, Method.POST, 20, 3, 0);
			}
			catch (ConnectivityException ce)
			{
				return manageConnectivityResponse<bool>(ce);
			}
			catch (RequestTimedOutException re)
			{
				return manageRequestTimedOutResponse<bool>(re);
			}
			catch (Exception ex)
			{
				return manageException<bool>(ex);
			}

			return parseJsonResponse(resp, "status");
		}
	}
}
