// Stand-in for the Etcetera Android plugin (no device here): the mail composer it would open is logged.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("EtceteraAndroid.showEmailComposer to: " + toAddress + " subject: " + subject + " html: " + isHTML + " body: " + text);
	}
}
