/*
 * Declares an empty public class with no members or behavior.
 */
using System.Net.Http;
using System.Net.Http.Headers;

using System.Security.Cryptography;

namespace MasterApp
{
	public class OAuthResponse {

	}

}
