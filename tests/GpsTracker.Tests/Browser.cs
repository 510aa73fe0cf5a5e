/*
 * Keeps the last response's Html and Url, plus a cookie container shared by every request it
 * sends. Get loads a page relative to Root. Post and PostBack build their fields from FormFields
 * of the current Html and resolve short names with FieldName. PostFields then sends them to the
 * form's action, resolved against the current Url. Every call returns the same Browser, so steps
 * chain, and a Get must come before any post.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace GpsTracker.Tests
{
    /// <summary>
    /// Uses a Web Forms page as a browser does: GET, then post the form back with its hidden
    /// fields, the values shown and a cookie container.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// The handler uses this container, so the session cookie from a sign-in post goes with
        /// later requests of the same Browser.
        /// </summary>
        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient client;
        public readonly Uri Root;
        public Uri Url;
        public string Html;
        public HttpStatusCode Status;

        public Browser(string baseUrl = null)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies });
            // Root stays fixed; Url follows each response.
            Root = Url = new Uri(baseUrl ?? ConfigurationManager.AppSettings["PortalUrl"]);
        }

        public string Path { get { return Url.AbsolutePath; } }

        /// <summary>GET of a path relative to the site's root.</summary>
        public Browser Get(string url)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Root, url)));
        }

        /// <summary>Posts the page's form back; a short name stands for the field whose name ends in $name.</summary>
        public Browser Post(string button, params string[] nameValues)
        {
            Dictionary<string, string> fields = FormFields();
            // FormFields leaves out submit buttons, so only the clicked one is sent, as a browser
            // does.
            if (button != null) fields[FieldName(button)] = "x";
            // Arguments come in name, value pairs; a null value removes the field, for example to
            // untick a box.
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                string name = FieldName(nameValues[i]);
                if (nameValues[i + 1] == null) fields.Remove(name);
                else fields[name] = nameValues[i + 1];
            }
            return PostFields(fields);
        }

        /// <summary>A click on a control that posts back through __doPostBack (LinkButton, pager).</summary>
        public Browser PostBack(string target, string argument = "")
        {
            Dictionary<string, string> fields = FormFields();
            // The full name is resolved from the page's __doPostBack calls or name attributes.
            fields["__EVENTTARGET"] = FieldName(target);
            fields["__EVENTARGUMENT"] = argument;
            return PostFields(fields);
        }

        public Browser PostFields(IEnumerable<KeyValuePair<string, string>> fields)
        {
            // Takes the first form tag's action, decoded because entities such as &amp; appear in
            // it, and resolves it against the current page's Url.
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action));
            request.Content = new FormUrlEncodedContent(fields);
            return Send(request);
        }

        private Browser Send(HttpRequestMessage request)
        {
            // Blocks on the task synchronously.
            HttpResponseMessage response = client.SendAsync(request).Result;
            Status = response.StatusCode;
            // The URI of the request that produced this response, so Path reflects any redirect
            // the handler followed.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }

        public string FieldName(string shortName)
        {
            // Searches name attributes and __doPostBack arguments, quoted with ' or &#39;, in page
            // order, and the first match wins: btnLogin finds ctl00$Main$btnLogin. With no match
            // the name is returned unchanged, so full names pass through.
            foreach (Match m in Regex.Matches(Html, "(?:name=\"|__doPostBack\\((?:&#39;|'))([^\"'&]+)"))
            {
                string name = WebUtility.HtmlDecode(m.Groups[1].Value);
                if (name == shortName || name.EndsWith("$" + shortName)) return name;
            }
            return shortName;
        }

        /// <summary>The fields a browser would send: inputs, ticked boxes, chosen options, text areas.</summary>
        public Dictionary<string, string> FormFields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                string tag = m.Value;
                string name = Attribute(tag, "name");
                // An input with no type counts as text.
                string type = (Attribute(tag, "type") ?? "text").ToLowerInvariant();
                if (name == null || type == "submit" || type == "button" || type == "image") continue;
                // Unticked boxes and radios are not sent; a plain "checked" substring anywhere in
                // the tag counts as ticked.
                if ((type == "checkbox" || type == "radio") && !tag.Contains("checked")) continue;
                string value = Attribute(tag, "value") ?? (type == "checkbox" ? "on" : "");
                // Ticked boxes that share a name have their values joined with commas.
                if (type == "checkbox" && fields.ContainsKey(name)) fields[name] += "," + value;
                else fields[name] = value;
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // Only matches selected="selected" when it comes before value in the tag;
                // otherwise the first option is used.
                Match option = Regex.Match(m.Groups[2].Value, "<option[^>]*selected=\"selected\"[^>]*value=\"([^\"]*)\"");
                if (!option.Success) option = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                if (option.Success) fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(option.Groups[1].Value);
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return fields;
        }

        private static string Attribute(string tag, string name)
        {
            // Needs whitespace before the attribute and double quotes around its value.
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>The text of the element with this id (or id ending in _id), tags removed.</summary>
        public string Text(string id)
        {
            // Matches the id exactly or after a prefix ending in "_" (e.g. ctl00_Main_tracedata)
            // up to the first closing tag of the same name. Tags are then stripped, entities
            // decoded and the text trimmed, and null is returned if nothing matches.
            Match m = Regex.Match(Html, "<(\\w+)[^>]*id=\"(?:[\\w]*_)?" + id + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]*>", "")).Trim() : null;
        }

        public string Value(string id)
        {
            Match m = Regex.Match(Html, "<input[^>]*id=\"(?:[\\w]*_)?" + id + "\"[^>]*>");
            return m.Success ? Attribute(m.Value, "value") : null;
        }
    }
}
