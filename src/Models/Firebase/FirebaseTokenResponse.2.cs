using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
	/// <summary>
	/// Response of the accounts:signUp endpoint, which uses camelCase names.
	/// </summary>
	public class FirebaseSignupResponse
	{
		[JsonPropertyName("idToken")]
		public string IdToken { get; set; }

		[JsonPropertyName("refreshToken")]
		public string RefreshToken { get; set; }

		[JsonPropertyName("localId")]
		public string UserId { get; set; }

		[JsonPropertyName("expiresIn")]
		public string ExpiresIn { get; set; }
	}

	/// <summary>
	/// Response of the securetoken endpoint, which uses snake_case names unlike the sign-up
	/// response.
	/// </summary>
	public class FirebaseTokenResponse
	{
		[JsonPropertyName("id_token")]
		public string IdToken { get; set; }

		[JsonPropertyName("refresh_token")]
		public string RefreshToken { get; set; }

		[JsonPropertyName("expires_in")]
		public string ExpiresIn { get; set; }

		[JsonPropertyName("user_id")]
		public string UserId { get; set; }
	}
}
