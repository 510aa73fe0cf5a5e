/*
 * SOAP client for the tracking service. Each remote operation has a blocking method and a
 * Begin/End pair, and all of them pass the operation name and an argument array to the base
 * class's Invoke or BeginInvoke. Every instance takes its address from the GpsServiceUrl setting,
 * read once per process. The shared cookie container keeps one server session across instances.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace gps2.cz.lornenor.gps
{
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "Service1Soap", Namespace = "http://tempuri.org/")]
	public class Service1 : SoapHttpClientProtocol
	{
		/// <summary>
		/// The setting GpsServiceUrl, read before the first client is made: under Mono, making a SOAP
		/// client hands the configuration over to System.Web, which no longer sees the program's
		/// settings.
		/// </summary>
		private static readonly string ServiceUrl;

		/// <summary>
		/// The service's session cookie, shared by every client: the service takes only the user
		/// whom CheckLogin signed in within that session.
		/// </summary>
		private static readonly System.Net.CookieContainer Session = new System.Net.CookieContainer();

		static Service1()
		{
			// AppSettings gives null for a missing key, so clients then start with a null Url.
			ServiceUrl = System.Configuration.ConfigurationManager.AppSettings["GpsServiceUrl"];
		}

		public Service1()
		{
			// The endpoint comes from the setting GpsServiceUrl. Assign Url afterwards to use another server.
			Url = ServiceUrl;
			CookieContainer = Session;
		}

		[SoapDocumentMethod("http://tempuri.org/SaveCoordinates", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void SaveCoordinates(string coordinates, DateTime date, int userID, int roadID)
		{
			// Arguments go in the same order as the parameters of the wrapped request; a call that
			// fails on the server or network throws, which GPSmonitor and Upload catch and log.
			Invoke("SaveCoordinates", new object[4] { coordinates, date, userID, roadID });
		}

		public IAsyncResult BeginSaveCoordinates(string coordinates, DateTime date, int userID, int roadID, AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("SaveCoordinates", new object[4] { coordinates, date, userID, roadID }, callback, asyncState);
		}

		public void EndSaveCoordinates(IAsyncResult asyncResult)
		{
			EndInvoke(asyncResult);
		}

		[SoapDocumentMethod("http://tempuri.org/CheckLogin", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int CheckLogin(string name, string pass)
		{
			// Invoke returns the response values as an array; element 0 is the operation's result,
			// unboxed to int.
			return (int)Invoke("CheckLogin", new object[2] { name, pass })[0];
		}

		public IAsyncResult BeginCheckLogin(string name, string pass, AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("CheckLogin", new object[2] { name, pass }, callback, asyncState);
		}

		public int EndCheckLogin(IAsyncResult asyncResult)
		{
			// The IAsyncResult must come from the matching BeginCheckLogin call.
			return (int)EndInvoke(asyncResult)[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetRoads", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataTable GetRoads(int userID)
		{
			// The table is deserialized from the response and cast; a null result stays null.
			return (DataTable)Invoke("GetRoads", new object[1] { userID })[0];
		}

		public IAsyncResult BeginGetRoads(int userID, AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("GetRoads", new object[1] { userID }, callback, asyncState);
		}

		public DataTable EndGetRoads(IAsyncResult asyncResult)
		{
			return (DataTable)EndInvoke(asyncResult)[0];
		}

		[SoapDocumentMethod("http://tempuri.org/AddRoad", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void AddRoad(int userID, string destination)
		{
			// Like SaveCoordinates, it sends the request and discards any response values.
			Invoke("AddRoad", new object[2] { userID, destination });
		}

		public IAsyncResult BeginAddRoad(int userID, string destination, AsyncCallback callback, object asyncState)
		{
			return BeginInvoke("AddRoad", new object[2] { userID, destination }, callback, asyncState);
		}

		public void EndAddRoad(IAsyncResult asyncResult)
		{
			EndInvoke(asyncResult);
		}
	}
}
