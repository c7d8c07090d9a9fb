/*
 * Reduces URLs to their last two host labels, and appends a random query string to URLs outside
 * the editor and local files.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DomainHelper : MonoBehaviour {
	/// <summary>
	/// File URLs give "localhost" and URLs without an http or https scheme give "unknown".
	/// Otherwise the scheme, path and port are cut and only the last two dot-separated labels
	/// remain, so a three-label host loses its first label.
	/// </summary>
	public static string GetDomain(string url) {
		if (url.StartsWith("file://")) {
			return "localhost";
		}
		if (!url.StartsWith("http://") && !url.StartsWith("https://")) {
			return "unknown";
		}
		
		url = url.ToLower();
		if (url.StartsWith("http://")) {
			url = url.Remove(0, 7);
		}
		else if (url.StartsWith("https://")) {
			url = url.Remove(0, 8);
		}
		
		int index = url.IndexOf("/");
		if (index != -1) {
			url = url.Remove(index, url.Length - index);
		}
		
		index = url.IndexOf(":");
		if (index != -1) {
			url = url.Remove(index, url.Length - index);
		}
		
		index = url.IndexOf(".");
		while (index != -1) {
			string x = url.Remove(0, index + 1);
			index = x.IndexOf(".");
			if (index != -1) {
				url = x;
			}
		}
		
		return url;
	}

	/// <summary>
	/// Appends a question mark, a number, the letter a and another number, each from 1 to 99999.
	/// </summary>
	public static string MakeUrlUnique(string url) {
		if (Application.isEditor || GetDomain(Application.absoluteURL) == "localhost") {
			return url;
		}
		return url + "?" + UnityEngine.Random.Range(1, 100000) + "a" + UnityEngine.Random.Range(1, 100000);
	}
}
