using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends signed requests to the game's web service and parses its answers.
/// </summary>
public class CloudInterfaceBase
{
	public enum AuthMode
	{
		User,
		Device
	}

	public class Response
	{
		/// <summary>
		/// The parsed answer; null when the request failed.
		/// </summary>
		public Hashtable data;
	}

	private readonly string host;
	private readonly string bundleIdentifier;
	private readonly string bundleVersion;
	private readonly string sharedSecret;
	private readonly string deviceID;
	private readonly string apsEnvironment;

	public CloudInterfaceBase(string host, string bundleIdentifier, string bundleVersion, string sharedSecret, string deviceID, string apsEnvironment)
	{
		this.host = host;
		this.bundleIdentifier = bundleIdentifier;
		this.bundleVersion = bundleVersion;
		this.sharedSecret = sharedSecret;
		this.deviceID = deviceID;
		this.apsEnvironment = apsEnvironment;
	}

	/// <summary>
	/// Posts the request as JSON to host + path, signed with the shared secret, waits for the answer
	/// frame by frame and puts it into result.data.
	/// </summary>
	protected IEnumerator StartRequest(string path, Hashtable request, AuthMode authMode, Response result)
	{
		byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(request));
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["X-Bundle-Identifier"] = bundleIdentifier;
		headers["X-Bundle-Version"] = bundleVersion;
		headers["X-Device-Id"] = deviceID;
		headers["X-Aps-Environment"] = apsEnvironment;
		headers["X-Auth-Mode"] = authMode.ToString();
		headers["X-Signature"] = Sign(sharedSecret, body);

		WWW www = new WWW(host + path, body, headers);
		while (!www.isDone)
		{
			yield return null;
		}

		result.data = www.error == null ? JsonSerializer.Deserialize(www.text) as Hashtable : null;
	}

	/// <summary>
	/// The HMAC-SHA256 of the body with the secret, in lower-case hex.
	/// </summary>
	private static string Sign(string secret, byte[] body)
	{
		using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
		{
			return BitConverter.ToString(hmac.ComputeHash(body)).Replace("-", "").ToLowerInvariant();
		}
	}
}
