/*
 * Helpers for JSON tokens. IsNullOrEmpty treats a missing token, JSON null, an empty string, an
 * empty array and an empty object all as empty. GetDateTime reads a date from either a date token
 * or a string.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Brimeto.AuthAPI
{
	public static class NewtonSoftExtensions
	{
		public static bool IsNullOrEmpty(this JToken token)
		{
			return (token == null) ||
					(token.Type == JTokenType.Array && !token.HasValues) ||
					(token.Type == JTokenType.Object && !token.HasValues) ||
					(token.Type == JTokenType.String && string.IsNullOrEmpty(token.ToString())) ||
					(token.Type == JTokenType.Null);
		}

		public static DateTime GetDateTime(this JToken token)
		{
			if (token.Type == JTokenType.Date) return (DateTime)token;
			// A string token is parsed with DateTime.Parse, which uses the current culture.
			return DateTime.Parse((string)token);
		}
	}
}
