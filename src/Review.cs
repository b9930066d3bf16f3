/*
 * Opens an external page or a prefilled mail draft from four public entry points; each first sets
 * the interstitial exclusion flag when ads are on, then dispatches by menu name. Start must run
 * first, since it fills the link fields and encodes the mail subject.
 */
using UnityEngine;

public class Review : MonoBehaviour
{	
	public string subject;
	
	private string twitter_url = string.Empty;	
	private string review_url = string.Empty;
	private string asobi_url = string.Empty;

	public string email = "None";

	void Start ()
	{
		twitter_url = "http://links.example/twitter";
		review_url = Act.ActData.GetString ("reviewurl");
		asobi_url = "https://play.google.com/store/apps/details?id=jp.example.usemono";
		email = "support@mail.example";
		subject = "うせもの２：不具合報告";

		// EscapeURL turns spaces into "+", which mail clients show literally, so they become %20;
		// the version suffix is appended after encoding.
		subject = WWW.EscapeURL (subject).Replace ("+", "%20");
		subject += "verandroid_103";
	}
	
	public void PreReview()
	{
		if(AdUtility.IsAd) {
			AdInterstitial.IsExclusion = true;
		}
		ReviewAction("Review");
	}
	
	public void PreAsobi()
	{
		if(AdUtility.IsAd) {
			AdInterstitial.IsExclusion = true;
		}
		ReviewAction("Asobi");
	}
	
	public void PreReport()
	{
		if(AdUtility.IsAd) {
			AdInterstitial.IsExclusion = true;
		}
		ReviewAction("Report");
	}
	
	public void PreTwitter()
	{
		if(AdUtility.IsAd) {
			AdInterstitial.IsExclusion = true;
		}
		ReviewAction("Twitter");
	}
	
	private void ReviewAction(string menu)
	{
		switch(menu)
		{
			case "Review":
				// Both branches open the review page; only the first visit also stores ReviewFin
				// as 1.
				if(PlayerPrefs.GetInt("ReviewFin") != 1) {
					PlayerPrefs.SetInt("ReviewFin", 1);
					Application.OpenURL(review_url);
				}
				else if(PlayerPrefs.GetInt("ReviewFin") == 1) {
			    	Application.OpenURL(review_url);
				}
				break;
				
			case "Report":
				// Subject is already encoded by Start, so it goes into the query unchanged.
				Application.OpenURL("mailto:" + email + "?subject=" + subject);
				break;

			case "Asobi":
				Application.OpenURL(asobi_url);
				break;

			case "Twitter":
				Application.OpenURL(twitter_url);
				break;
		}
	}
}
