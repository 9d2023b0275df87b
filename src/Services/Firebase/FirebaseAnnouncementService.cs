/*
 * Gets a Firebase ID token and reads the announcements collection from Firestore over REST.
 * EnsureSignedIn must run first: it tries to trade the refresh token kept in UserStore for a new
 * ID token and, when none is stored or the refresh fails, creates an anonymous account instead.
 * Either way SetToken keeps the ID token in memory and hands the new refresh token to UserStore.
 * ReadCollection and SignOut do nothing until an ID token exists. Every request builds its URL
 * from the base address prefix and uses its own HttpClient.
 */
using WelneZa.Models;
using WelneZa.Models.Firebase;
using WelneZa.Stores;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text.Json;
using System.Text;
using System.Windows.Documents;

namespace WelneZa.Services.Firebase
{
	public class FirebaseAnnouncementService : IAnnouncementService
	{
		private readonly UserStore _userStore;
		private readonly string _projectId;
		private readonly string _firebaseWebApiKey;
		private readonly string _baseAddress;
		private string IdToken { get; set; }
		/// <summary>
		/// Read from the current user on every access, so it reflects whatever SetToken last passed
		/// to UserStore; null when there is no user or no token.
		/// </summary>
		private string RefreshToken => _userStore?.CurrentUser?.FirebaseRefreshToken;

		private readonly string _collection = "announcements";

		/// <param name="baseAddress">Put in front of each Google host and path; empty reaches the
		/// Google hosts themselves.</param>
		public FirebaseAnnouncementService(UserStore userStore, string projectId, string firebaseWebApiKey, string baseAddress)
		{
			_baseAddress = string.IsNullOrEmpty(baseAddress) ? "https://" : baseAddress;
			_userStore = userStore;
			_projectId = projectId;
			_firebaseWebApiKey = firebaseWebApiKey;
		}

		public async Task EnsureSignedIn()
		{

			// A stored refresh token is tried first so the existing account is kept; a new
			// anonymous account is created only when that fails.
			if (RefreshToken != null)
			{
				bool success = await TryRefresh(RefreshToken);
				if (success)
				{
					return;
				}
			}

			await SignInAnonymously();
		}

		private async Task<bool> TryRefresh(string refreshToken)
		{
			// Network errors, a non-success status and bad JSON all end in false, which makes
			// EnsureSignedIn fall back to anonymous sign-in.
			try
			{
				using var client = new HttpClient();

				var content = new FormUrlEncodedContent(
				[
					new KeyValuePair<string, string>("grant_type", "refresh_token"),
					new KeyValuePair<string, string>("refresh_token", refreshToken)
				]);

				var response = await client.PostAsync(
					$"{_baseAddress}securetoken.googleapis.com/v1/token?key={_firebaseWebApiKey}",
					content);

				response.EnsureSuccessStatusCode();

				string json = await response.Content.ReadAsStringAsync();
				var refreshResult = JsonSerializer.Deserialize<FirebaseTokenResponse>(json);

				SetToken(refreshResult.IdToken, refreshResult.RefreshToken);

				return true;
			}
			catch
			{
				return false;
			}
		}

		private async Task SignInAnonymously()
		{
			// Unlike TryRefresh, nothing here is caught, so a failed sign-up throws out of
			// EnsureSignedIn.
			using var client = new HttpClient();

			var payload = new { returnSecureToken = true };
			var json = JsonSerializer.Serialize(payload);

			var response = await client.PostAsync(
				$"{_baseAddress}identitytoolkit.googleapis.com/v1/accounts:signUp?key={_firebaseWebApiKey}",
				new StringContent(json, Encoding.UTF8, "application/json"));

			response.EnsureSuccessStatusCode();

			string responseJson = await response.Content.ReadAsStringAsync();
			var signUpResult = JsonSerializer.Deserialize<FirebaseSignupResponse>(responseJson);

			SetToken(signUpResult.IdToken, signUpResult.RefreshToken);
		}

		private void SetToken(string idToken, string refreshToken)
		{
			// The ID token lives only in this instance, while the refresh token goes to UserStore.
			IdToken = idToken;
			_userStore.SetUserRefreshToken(refreshToken);
		}

		public async Task<List<Announcement>> ReadCollection()
		{
			// Without a prior sign-in an empty list is returned and Firestore is not called.
			if (IdToken == null)
			{
				return [];
			}

			string url =
				$"{_baseAddress}firestore.googleapis.com/v1/projects/{_projectId}/databases/(default)/documents/{_collection}";

			using var client = new HttpClient();
			client.DefaultRequestHeaders.Authorization =
				new AuthenticationHeaderValue("Bearer", IdToken);

			var response = await client.GetAsync(url);
			response.EnsureSuccessStatusCode();

			string json = await response.Content.ReadAsStringAsync();

			var options = new JsonSerializerOptions
			{
				PropertyNameCaseInsensitive = true
			};

			var data = JsonSerializer.Deserialize<FirestoreResponse>(json, options);

			// A response with no documents field gives an empty list, and documents whose
			// conversion returns null are dropped.
			return data
				.Documents?
				.Select(d => d.ToAnnouncement())
				.Where(a => a != null)
				.ToList()
				?? new List<Announcement>();
		}

		public async Task SignOut()
		{
			if (IdToken == null)
			{
				return;
			}

			using var client = new HttpClient();

			// Deletes the account that owns the current ID token; a non-success status throws, and
			// neither stored token is cleared.
			var response = await client.PostAsync(
				$"{_baseAddress}identitytoolkit.googleapis.com/v1/accounts:delete?key={_firebaseWebApiKey}",
				new StringContent("{\"idToken\":\"" + IdToken + "\"}", Encoding.UTF8, "application/json"));

			response.EnsureSuccessStatusCode();
		}
	}
}
