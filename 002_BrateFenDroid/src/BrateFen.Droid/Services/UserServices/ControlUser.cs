/*
 * Validates user input for login, registration and profile actions, forwards valid requests to the
 * user web service and stores the results in app preferences. Every public method returns a
 * Response wrapper, so validation failures and service failures reach the caller the same way,
 * through Error and the message. Successful logins write the user object, both tokens, the
 * logged-in flag and the login type, and Logout clears those same keys. Profile images are cached
 * in preferences under keys suffixed with the logged user's id. Login state is shared with the
 * rest of the app only through these preference keys.
 */
using System;
using Android.Content;
using System.Threading.Tasks;
using AppResources;
using BrateFen.Utils;
using BrateFen.Models;
using System.Linq;
using System.IO;
using Android.Graphics;
using Plugin.Connectivity;

namespace BrateFen.Services.UserServices
{
	public class ControlUser
	{
		/// <summary>
		/// Web service client created by the constructor and used by every remote call in this
		/// class.
		/// </summary>
		WSUser wsu;

		public ControlUser(Context ctx = null)
		{
			wsu = new WSUser();
		}

		public async Task<Response<User>> LoginSEA(string email, string password)
		{
			Response<User> response = new Response<User>();
			// Starts as an error so that any validation branch below returns a failure with only
			// its message set.
			response.Error = true;

			// Checks run in order and stop at the first failure: empty fields, then email format,
			// then password format.
			if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
			{
				response.setMessage(Strings.LOGIN_ERROR_FILL_ALL_FIELDS);
			}
			else if (!SharedUtils.IsEmailAddressValid(email))
			{
				response.setMessage(Strings.LOGIN_ERROR_MAIL_NOT_VALID);
			}
			else if (!SharedUtils.IsPasswordValid(password))
			{
				response.setMessage(Strings.LOGIN_ERROR_PASSWORD_NOT_VALID);
			}
			else
			{
				Response<User> WSresp = await wsu.LoginSEA(email, password, true);

				// The service response replaces the local one, so its error state and message
				// reach the caller unchanged.
				response = WSresp;

				if (!WSresp.Error)
				{
					// On success these five keys together mark the session as active; Logout
					// clears the same keys.
					NewPreferences.SetPreference("UserObj", WSresp.Value);
					NewPreferences.SetPreference("USER_TOKEN", WSresp.Value.Token);
					NewPreferences.SetPreference("app_token", WSresp.Value.TokenEshop);
					NewPreferences.SetPreference("PrefsUserIsLoggedIn", true);
					NewPreferences.SetPreference("LOGIN_TYPE", LoginType.SEA);

					// Parallel.Invoke returns only after its action completes, so the token is
					// sent before this method returns.
					Parallel.Invoke(() =>
					{
						ControlInsertToken.SharedInstance.SendInsertToken();
					});

				}
			}
			return response;
		}

		public async Task<Response<User>> LoginFB(string email, string facebookid)
		{
			Response<User> response = new Response<User>();
			response.Error = true;

			if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(facebookid))
			{
				response.setMessage(Strings.LOGIN_ERROR_FILL_ALL_FIELDS);
			}
			else if (!SharedUtils.IsEmailAddressValid(email))
			{
				response.setMessage(Strings.LOGIN_ERROR_MAIL_NOT_VALID);
			}
			else if (!SharedUtils.IsPasswordValid(facebookid))
			{
				// A missing or badly formed Facebook id is reported with its own message, although
				// it goes through the same check as a password.
				response.setMessage(Strings.LOGIN_ERROR_FACEBOOKID_MISS);
			}
			else
			{
				Response<User> WSresp = await wsu.LoginFB(email, facebookid, true);

				response = WSresp;

				if (!WSresp.Error)
				{
					NewPreferences.SetPreference("UserObj", WSresp.Value);
					NewPreferences.SetPreference("USER_TOKEN", WSresp.Value.Token);
					NewPreferences.SetPreference("app_token", WSresp.Value.TokenEshop);
					NewPreferences.SetPreference("PrefsUserIsLoggedIn", true);
					NewPreferences.SetPreference("LOGIN_TYPE", LoginType.FACEBOOK);

					Parallel.Invoke(() =>
					{
						ControlInsertToken.SharedInstance.SendInsertToken();
					});
				}
			}

			return response;
		}

		public async Task<Response<User>> LoginWithTouch(string TouchIdUser = null)
		{
			Response<User> response = new Response<User>();
			response.Error = true;

			// A null argument falls back to the stored touch user. An empty string is not replaced
			// and fails the check below.
			if (TouchIdUser == null)
			{
				TouchIdUser = NewPreferences.GetPreference<string>("TOUCH_ID_USER", null);
			}

			// Touch login also needs the push device token saved on this device; without it no
			// request is sent.
			String DeviceToken = NewPreferences.GetPreference<string>("PushDeviceToken", null);

			if (string.IsNullOrEmpty(TouchIdUser))
			{
				response.setMessage("No user saved for touchId");
			}
			else if (string.IsNullOrEmpty(DeviceToken))
			{
				response.setMessage("No device token saved");
			}
			else
			{
				LoginWithTouchRequest request = new LoginWithTouchRequest()
				{
					userId = TouchIdUser,
					deviceToken = DeviceToken,
					showProfile = true
				};

				Response<User> WSresp = await wsu.LoginWithTouch(request);

				response = WSresp;

				if (!WSresp.Error)
				{
					NewPreferences.SetPreference("UserObj", WSresp.Value);
					NewPreferences.SetPreference("USER_TOKEN", WSresp.Value.Token);
					NewPreferences.SetPreference("app_token", WSresp.Value.TokenEshop);
					NewPreferences.SetPreference("PrefsUserIsLoggedIn", true);
					NewPreferences.SetPreference("LOGIN_TYPE", LoginType.TOUCH_ID);

					Parallel.Invoke(() =>
					{
						ControlInsertToken.SharedInstance.SendInsertToken();
					});
				}
			}

			return response;
		}
		public async Task<Response<GenericResponse>> RegisterTouchId(Boolean active)
		{
			// Passing null makes the other overload use the touch user stored in preferences.
			return await RegisterTouchId(null, active);
		}

		public async Task<Response<GenericResponse>> RegisterTouchId(string TouchIdUser, Boolean active)
		{
			Response<GenericResponse> response = new Response<GenericResponse>();
			response.Error = true;

			if (TouchIdUser == null)
			{
				TouchIdUser = NewPreferences.GetPreference<string>("TOUCH_ID_USER", null);
			}

			String DeviceToken = NewPreferences.GetPreference<string>("PushDeviceToken", null);

			if (string.IsNullOrEmpty(TouchIdUser))
			{
				response.setMessage("No user saved for touchId");
			}
			else if (string.IsNullOrEmpty(DeviceToken))
			{
				response.setMessage("No device token saved");
			}
			else
			{
				RegisterTouchIdRequest request = new RegisterTouchIdRequest()
				{
					userId = TouchIdUser,
					deviceToken = DeviceToken,
					active = active
				};

				Response<GenericResponse> WSresp = await wsu.RegisterTouchId(request);

				response = WSresp;

				// On failure the service message is replaced with the generic request error, and
				// the rest of the service response is kept.
				if (WSresp.Error)
				{
					response.MessageError = Strings.ERR_REQUEST;
				}
			}

			return response;
		}

		private bool isCorrectZipCode(User user)
		{
			// Italian codes must be exactly five digits, so "00184" passes and "0018A" fails.
			// Other countries allow up to 20 letters or digits with no spaces, so "SW1A1AA" passes
			// and "SW1A 1AA" fails.
			if (user.Country.ToUpper().Equals(SharedUtils.CountryCodes.Italy))
			{
				Console.WriteLine(user.ZipCode.Length == 5);
				Console.WriteLine(user.ZipCode.All(char.IsDigit));
				Console.WriteLine(user.ZipCode.Length == 5 && user.ZipCode.All(char.IsDigit));
				return user.ZipCode.Length == 5 && user.ZipCode.All(char.IsDigit);
			}
			return user.ZipCode.Length <= 20 && user.ZipCode.All(char.IsLetterOrDigit);
		}

		public async Task<Response<bool>> RegistrationFirstStep(User user,
																string emailconfirm,
																string pswdconfirm)
		{
			Response<bool> response = new Response<bool>();
			response.Error = true;

			// Users without a Facebook id must fill in and confirm both email and password.
			// Facebook users only need names and email.
			if (string.IsNullOrEmpty(user.FBId))
			{
				if ((string.IsNullOrWhiteSpace(user.FirstName) ||
					 string.IsNullOrWhiteSpace(user.LastName) ||
					 string.IsNullOrWhiteSpace(user.Email) || 
					 string.IsNullOrWhiteSpace(emailconfirm) || 
					 string.IsNullOrWhiteSpace(user.Password) || 
					 string.IsNullOrWhiteSpace(pswdconfirm)))
				{
					response.setMessage(Strings.ERR_REQUIRED_FIELDS);
				}
				else if (!string.IsNullOrWhiteSpace(user.ZipCode) && !isCorrectZipCode(user))
				{
					response.setMessage(Strings.REGISTER_ERROR_ZIP_CODE);
				}
				else if (!user.Email.Equals(emailconfirm) ||
						 !user.Password.Equals(pswdconfirm))
				{
					response.setMessage(Strings.REGISTER_ERROR_CHECK_MAIL_OR_PASS);
				}
				else if (!SharedUtils.IsEmailAddressValid(user.Email))
				{
					response.setMessage(Strings.REGISTER_ERROR_MAIL_NOT_VALID);
				}
				else
				{
					response = await wsu.RegisterFirstStep(user);
				}
			}
			else
			{
				if ((string.IsNullOrWhiteSpace(user.FirstName) ||
					 string.IsNullOrWhiteSpace(user.LastName)) ||
					 string.IsNullOrWhiteSpace(user.Email))
				{
					response.setMessage(Strings.ERR_REQUIRED_FIELDS);
				}
				else if (!string.IsNullOrWhiteSpace(user.ZipCode) && !isCorrectZipCode(user))
				{
					response.setMessage(Strings.REGISTER_ERROR_ZIP_CODE);
				}
				else
				{
					response = await wsu.RegisterFirstStep(user);
				}
			}

			return response;
		}

		public async Task<Response<bool>> RegistrationSecondStep(User user, bool switchCard)
		{
			Response<bool> response = new Response<bool>();
			// Starts as success because the only local failure is a requested card with no card
			// number.
			response.Error = false;

			if (switchCard && string.IsNullOrWhiteSpace(user.NumeroCardVMP))
			{
				response.Error = true;
				response.setMessage(Strings.REGISTER_ERROR_FILL_ALL_FIELDS);
			}

			if (!response.Error)
			{
				response = await wsu.RegisterSecondStep(user);
			}

			return response;
		}

		public async Task<Response<bool>> RegistrationThirdStep(User user)
		{
			// Does no validation and makes no remote call. It always succeeds with Value true, and
			// the user argument is not read.
			return await Task.Run(() => {
				return new Response<bool>
				{
					Error = false,
					Value = true
				};
			});
		}

		public async Task<Response<bool>> RegisterFinal(User user)
		{
			Response<bool> response = new Response<bool>();
			response.Error = true;

			// When CheckVMP is set, Privacy5 consent is checked first, before the general Privacy1
			// consent.
			if (user.CheckVMP && !user.Privacy5)
			{
				response.setMessage(Strings.C5_VMP_CONSENTS_ERROR);
			}
			else if (!user.Privacy1)
			{
				response.setMessage(Strings.REGISTER_ERROR_PRIVACY);
			}
			else
			{
				// Facebook users who have no password get a generated one, stored in both Password
				// and PwdConfirm so the confirmation matches.
				if (!string.IsNullOrEmpty(user.FBId) && string.IsNullOrEmpty(user.Password))
				{
					string fbPwd = GenerateFBPwd();
					user.Password = fbPwd;
					user.PwdConfirm = fbPwd;
				}
				
				response = await wsu.Register(user);
				if (response.Error) {
						// Appends the retry hint on a new line after whatever message the service
						// returned.
						response.setMessage(response.Message + "\n" + Strings.REGISTER_ERROR_TRY_AGAIN);
				}
			}

			return response;
		}

		private string GenerateFBPwd()
		{
			string fbPwd = "F@c3b00k";
			try
			{
				byte[] _randomBytes = new byte[8];
				using (var _rng = System.Security.Cryptography.RandomNumberGenerator.Create())
				{
					_rng.GetBytes(_randomBytes);
				}
				// Eight random bytes form a ulong, and taking it modulo one billion keeps it
				// between 0 and 999999999. D9 then pads it to nine digits, so 42 becomes
				// "000000042".
				ulong _randomValue = BitConverter.ToUInt64(_randomBytes, 0) % 1000000000UL;

				fbPwd = string.Format("{0:D9}", _randomValue);
			}
			catch (Exception e)
			{
				// If random generation throws, the error is logged and the fixed initial value is
				// returned instead.
				Console.WriteLine("Error while generating FB Pwd - {0}", e.Message);
			}

			return fbPwd;
		}

		public async Task<Response<byte[]>> GetUserFBImage(User user, ImageFBSize size)
		{
			return await GetUserFBImage(user, size, true);
		}

		public async Task<Response<byte[]>> GetUserFBImage(User user, ImageFBSize size, bool forceDownload)
		{
			// Users without a Facebook id get an error response with a null image, and no cache
			// lookup or download happens.
			if (string.IsNullOrWhiteSpace(user.FBId))
				return new Response<byte[]> { Error = true, Value = null };

			User u = SharedUtils.GetLoggedUser();
			string userId = "";
			// With no logged user the key suffix is empty. A user with id "123" uses keys such as
			// "UserImageBig_123".
			if (u != null) {
				userId = u.UserID;
			}

			byte[] img;
			byte[] imgTmp;

			switch (size)
			{
				// The big image is downloaded only when nothing is cached; forceDownload is not
				// checked for this size.
				case ImageFBSize.BIG:
					imgTmp = NewPreferences.GetPreference<byte[]>("UserImageBig_" + userId, null);
					if (imgTmp == null)
					{
						imgTmp = await wsu.SaveUserImageFB(user, ImageFBSize.BIG);
						NewPreferences.SetPreference("UserImageBig_" + userId, imgTmp);
					}
					img = imgTmp;
					break;
				case ImageFBSize.SMALL:
					imgTmp = NewPreferences.GetPreference<byte[]>("UserImageSmall_" + userId, null);
					// Small and normal images are downloaded again whenever forceDownload is true,
					// even if a cached copy exists.
					if (imgTmp == null || forceDownload)
					{
						imgTmp = await wsu.SaveUserImageFB(user, ImageFBSize.SMALL);
						NewPreferences.SetPreference("UserImageSmall_" + userId, imgTmp);
					}
					img = imgTmp;
					break;
				// Any size other than BIG or SMALL is fetched and cached as NORMAL.
				default:
					imgTmp = NewPreferences.GetPreference<byte[]>("UserImageNormal_" + userId, null);
					if (imgTmp == null || forceDownload)
					{
						imgTmp = await wsu.SaveUserImageFB(user, ImageFBSize.NORMAL);
						NewPreferences.SetPreference("UserImageNormal_" + userId, imgTmp);
					}
					img = imgTmp;
					break;
			}

			return new Response<byte[]> { Error = false, Value = img };
		}

		/// <summary>
		/// The byte array is stored locally only, under both the big and small image keys of the
		/// logged user; nothing is sent to the service.
		/// </summary>
		public async Task<Response<bool>> SaveProfileImage(Byte[] filePath)
		{
			Response<bool> response = new Response<bool>();
			response.Error = false;


			if (filePath == null)
			{
				response.Error = true;
				response.setMessage(Strings.REGISTER_ERROR_PRIVACY);
			}
			else
			{
				User u = SharedUtils.GetLoggedUser();
				string userId = "";
				if (u != null) {
					userId = u.UserID;
				}

				NewPreferences.SetPreference("UserImageBig_" + userId, filePath);
				NewPreferences.SetPreference("UserImageSmall_" + userId, filePath);

				if (response.Error) {
					response.setMessage(response.Message + "\n" + Strings.REGISTER_ERROR_TRY_AGAIN);
				}
			}

			return response;
		}

		public async Task<Response<bool>> Logout()
		{
			// Stays a generic error unless every step below succeeds, including when the user is
			// not logged in.
			Response<bool> response = new Response<bool>
			{
				Error = true,
				MessageError = Strings.ERR_GENERIC,
				Value = false
			};

			try {
				if (SharedUtils.IsLoggedIn()) {
					User u = SharedUtils.RetrieveSavedUserProfile();
					Response<GenericResponse> wsRes = await wsu.Logout(u.UserID);

					// Local logout also goes ahead when the service reports error code "0008".
					if (!wsRes.Error || (wsRes.Error && wsRes.CodeError == "0008")) {
						RemoveFacebookAccount();

						var resultDeleteUser = NewPreferences.SetPreference("UserObj", null as User);
						var resultDeleteToken = NewPreferences.SetPreference("USER_TOKEN", null as string);
						var resultDeleteTokenEshop = NewPreferences.SetPreference("app_token", null as string);

						// The logged-in flag and login type are reset only if all three preference
						// deletions report success.
						if (resultDeleteUser && resultDeleteToken && resultDeleteTokenEshop) {
							NewPreferences.SetPreference("PrefsUserIsLoggedIn", false);
							NewPreferences.SetPreference("LOGIN_TYPE", LoginType.NONE);


							response = new Response<bool> {
								Error = false,
								Value = true
							};
						}
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Error while trying to logout - {0}", e.Message);
			}

			return response;
		}

		private void RemoveFacebookAccount()
		{
			// Logs out of the Facebook SDK only when it holds a current access token.
			if (Xamarin.Facebook.AccessToken.CurrentAccessToken != null) {
				Xamarin.Facebook.Login.LoginManager.Instance.LogOut();
			}
		}

		private void RemoveFacebookAccounOld()
		{
			if (Xamarin.Facebook.AccessToken.CurrentAccessToken != null)
			{
				Xamarin.Facebook.Login.LoginManager.Instance.LogOut();
			}
		}

		public async Task<Response<User>> RetrieveUserInfoProfile(User user)
		{
			Response<User> response = new Response<User>();

			try {
				// A missing user or user id returns an error without calling the service.
				if (user == null || user.UserID == null) {
					return new
					Response<User>
					{
						Error = true,
						MessageError = Strings.ERROR_RETRIEVE_USER_PROFILE,
						Value = null
					};
				}

				var wsRes = await wsu.RetrieveUserInfoProfile(user.UserID);

				if (wsRes.Error) {
					return new
					Response<User>
					{
						Error = true,
						CodeError = wsRes.CodeError,
						MessageError = Strings.ERROR_RETRIEVE_USER_PROFILE,
						Value = null
					};
				}

				// A successful call with no profile is reported as success with an empty User,
				// while a message is still set.
				if (wsRes.Value == null) {
					return new
					Response<User>
					{
						Error = false,
						MessageError = Strings.ERROR_RETRIEVE_USER_PROFILE,
						Value = new User()
					};
				}

				response.Error = false;
				response.Value = wsRes.Value;
			}
			catch (Exception e) {
				Console.WriteLine("Error while trying to retrieve user info profile: {0}", e.Message);
				response = new
				Response<User>
				{
					Error = true,
					MessageError = Strings.ERROR_RETRIEVE_USER_PROFILE,
					Value = new User()
				};
			}

			return response;
		}

		public async Task<Response<bool>> UpdateProfile(User user)
		{
			Response<bool> response = new Response<bool>();
			response.Error = true;

			// No local validation; the service response replaces the initial error state.
			response = await wsu.UpdateProfile(user);

			return response;
		}
	}
}
