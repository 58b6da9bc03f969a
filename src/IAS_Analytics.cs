/*
 * Builds Google Analytics collect URLs for events and exceptions and passes them to
 * IAS_Manager.ProcessRequest to send. The constructor escapes and caches the values every hit
 * shares: screen size, device ID, tracking ID, bundle ID, app version and lowercased system
 * language. IAS_Manager.Instance must therefore already exist when this object is constructed.
 */
using UnityEngine;

public class IAS_Analytics {
	string SWH;
	string DID;
	string PID;
	string BID;
	string AVR;
	string SLA;

	public IAS_Analytics() {
		SWH = Screen.width + "x" + Screen.height;
		DID = WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);
		PID = WWW.EscapeURL("UA-00000000-0");
		BID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
		AVR = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		SLA = Application.systemLanguage.ToString().ToLower();
	}

	/// <summary>
	/// C, A and L are escaped and sent as category, action and label, and V as the integer value.
	/// The bundle ID fills both the app-name field and the app-id field.
	/// </summary>
	public void LogEvent(string C,string A,string L = null,int V = 0) {
		C = WWW.EscapeURL(C);
		A = WWW.EscapeURL(A);
		L = WWW.EscapeURL(L);

		string rq = string.Empty;
		rq += "http://www.google-analytics.com/collect?v=1";
		rq += "&ul=" + SLA;
		rq += "&t=event";
		rq += "&sr=" + SWH;
		rq += "&an=" + BID;
		rq += "&tid=" + PID;
		rq += "&aid=" + BID;
		rq += "&cid=" + DID;
		rq += "&_u=.sB";
		rq += "&av=" + AVR;
		rq += "&_v=ma1b3";
		rq += "&ec=" + C;
		rq += "&ea=" + A;
		rq += "&ev=" + V;
		rq += "&el=" + L;

		rq += "&qt=2500";
		rq += "&z=185";

		IAS_Manager.Instance.ProcessRequest(rq);
	}

	/// <summary>
	/// D is escaped and sent as the exception description, and F becomes 1 or 0 in the fatal flag.
	/// </summary>
	public void LogError(string D,bool F = false) {
		D = WWW.EscapeURL(D);

		string rq = string.Empty;
		rq += "http://www.google-analytics.com/collect?v=1";
		rq += "&ul=" + SLA;
		rq += "&t=exception";
		rq += "&sr=" + SWH;
		rq += "&an=" + BID;
		rq += "&tid=" + PID;
		rq += "&aid=" + BID;
		rq += "&cid=" + DID;
		rq += "&_u=.sB";
		rq += "&av=" + AVR;
		rq += "&_v=ma1b3";
		rq += "&exd=" + D;
		rq += "&exf=" + ((F)?1:0);

		rq += "&qt=2500";
		rq += "&z=185";

		IAS_Manager.Instance.ProcessRequest(rq);
	}
}
