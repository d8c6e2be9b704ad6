/*
 * Static helpers for platform actions: a fixed platform check, plus a mail composer and an alert
 * that hand off to Android plugin calls.
 */
using System;
using System.IO;
using CytaVan.Core;
using CytaVan.Core.Utils;
using UnityEngine;

namespace CytaVan.Utils
{
	public static class PlatformUtil
	{
		public static bool IsAmazon()
		{
			return false;
		}

		public static void ETShowMailComposer (string adress, string subject, string body) {
			// The body is passed before the subject, and the address goes fourth.
			AndroidSocialGate.SendMail (string.Empty, body, subject, adress, null);
		}

		public static void ShowAlert(String title, String msg)
		{
			AndroidMessage.Create(title, msg);
		}
	}
}
