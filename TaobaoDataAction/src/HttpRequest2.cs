/*
 * Sends HTTP GET and POST requests and returns each response body as a string, with every request
 * sharing one CookieContainer so that cookies from earlier responses go out with later requests.
 * Each request method builds a fresh HttpWebRequest, optionally redirects its proxy to ProxyUrl,
 * sets headers, writes any body, then reads the response with a chosen encoding and closes the
 * streams. The multipart POST that takes only a URL sends the files queued by AddPostFile and the
 * fields queued by AddPostData, and empties both queues once its response has been read. The form
 * POST, the URL-only multipart POST and the GET all pass CodeName or ResponseCodeName to
 * Encoding.GetEncoding, so these must hold encoding names before those calls. Setting CodeName
 * also overwrites ResponseCodeName, so a different reply encoding must be set after it.
 */
using System; 
using System.Net;
using RenveRix.Common;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;
namespace TaobaoDataAction
{
	/// <summary>
	/// 处理http请求
	/// </summary>
	public class HttpRequest2
	{
		/// <summary>
		/// Separates the parts of a multipart body. The image POST and the URL-only multipart POST
		/// both replace it before building their request, so the value set here lasts only until
		/// the first of those calls.
		/// </summary>
		private string MultiPartBoundary = "---------------------------7d8a92c90bb2";
		/// <summary>
		/// Passed to every request and added to from every response. SetCookieContainer can swap it
		/// for a container that other objects also use.
		/// </summary>
		private CookieContainer m_MyCookieContainer;
		/// <summary>
		/// Null leaves each request's default proxy untouched. Otherwise only the Address of that
		/// proxy object is replaced.
		/// </summary>
		private string m_ProxyUrl;
		private string m_CodeName;
		private string m_ResponseCodeName;
		/// <summary>
		/// Text fields for the URL-only multipart POST. They are written after all files and
		/// cleared once the reply has been read.
		/// </summary>
		private NameValueCollection m_PostDataNVC;
		/// <summary>
		/// Each entry is a single "name@path" string that the URL-only multipart POST splits on
		/// '@'. For example, AddPostFile("pic", "c:\\a.jpg") stores "pic@c:\\a.jpg".
		/// </summary>
		private ArrayList m_PostFileAL;
		/// <summary>
		/// Only the form-encoded POST sends this header, and only when it is not null.
		/// </summary>
		public  String Referer;
		public HttpRequest2()
		{
			this.m_MyCookieContainer = new CookieContainer();
			this.m_ProxyUrl = null;	
			this.m_PostDataNVC = new NameValueCollection();
			this.m_PostFileAL = new ArrayList();
		}

		public string ProxyUrl
		{
			get{ return this.m_ProxyUrl;}
			set{ this.m_ProxyUrl = value;}
		}

		public string CodeName
		{
			get{ return this.m_CodeName;}
			set
			{ 
				// Sets the encoding used for writing request bodies and also resets the encoding
				// used for reading replies.
				this.m_CodeName = value;
				this.m_ResponseCodeName = value;
			}
		}

		public string ResponseCodeName
		{
			get{ return this.m_ResponseCodeName;}
			set{ this.m_ResponseCodeName = value;}
		}

		/// <summary>
		/// Replaces the reference rather than copying the cookies, so later responses add their
		/// cookies to the caller's container.
		/// </summary>
		public void SetCookieContainer(CookieContainer _CookieContainer)
		{
			this.m_MyCookieContainer = _CookieContainer;
		}

		/// <summary>
		/// NameValueCollection merges repeated names. Adding "a"="1" and then "a"="2" produces a
		/// single part named a whose value is "1,2".
		/// </summary>
		public void AddPostData(string name, string value)
		{
			this.m_PostDataNVC.Add(name, value);
		}

		public void AddPostFile(string name, string fileName)
		{
			this.m_PostFileAL.Add(name + "@" + fileName);
		}

		/// <summary>
		/// 根据页面URL地址获取该页面内容
		/// </summary>
		/// <param name="url">页面URL地址</param>
		/// <returns></returns>
		public string GetPageContextByPost(string url, string indata)
		{
			//创建http 请求
			string rtString = "";
			// Writes indata exactly as given, so the caller must supply an already encoded
			// name=value&name=value string. The response is decoded with ResponseCodeName.
			HttpWebRequest myWebRequest;
			myWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
			if(this.m_ProxyUrl != null)
			{
				WebProxy myProxy = (WebProxy)myWebRequest.Proxy;
				myProxy.Address = new System.Uri(this.m_ProxyUrl);	
			}
			myWebRequest.ContentType = "application/x-www-form-urlencoded";
			// Length is counted in the bytes that the writer below sends in CodeName.
			myWebRequest.ContentLength = Encoding.GetEncoding(this.m_CodeName).GetByteCount(indata);
			myWebRequest.Method = "POST";
			// 120000 ms is two minutes. HttpWebRequest applies this limit to GetRequestStream and
			// GetResponse.
			myWebRequest.Timeout = 120000;
			myWebRequest.CookieContainer = this.m_MyCookieContainer;	
			myWebRequest.AllowAutoRedirect = true;
			myWebRequest.UserAgent="Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
			myWebRequest.Accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/msword, */*";
			if(this.Referer != null)
			{
				myWebRequest.Referer = Referer;
			}
			
			
			
			//写入post数据
			Stream myStream = null;
			StreamWriter sw = null;
			try
			{
				myStream = myWebRequest.GetRequestStream() ;
				sw = new StreamWriter(myStream, Encoding.GetEncoding(this.m_CodeName));
				sw.Write(indata);
			}
			catch(Exception e1)
			{
				throw e1;
			}
			finally
			{
				// If GetRequestStream throws, sw and myStream are still null here.
				if(sw != null) sw.Close();
				if(myStream != null) myStream.Close() ;
			}
			
			//获取http响应对象
			HttpWebResponse myWebResponse = (HttpWebResponse)myWebRequest.GetResponse();
			// Copies this response's cookies into the shared container for the requests that
			// follow.
			this.m_MyCookieContainer.Add(myWebResponse.Cookies);	

			//从http响应对象中得到内容
			Stream responseStream = null;
			StreamReader srResponse = null;
			try
			{
				responseStream = myWebResponse.GetResponseStream();	
				// Decodes with ResponseCodeName rather than CodeName, so a reply can use a
				// different encoding from the request.
				srResponse = new StreamReader(responseStream, Encoding.GetEncoding(this.m_ResponseCodeName));	
				rtString = srResponse.ReadToEnd();
			}
			catch(Exception ee)
			{
				throw ee;
			}
			finally
			{
				if(srResponse != null) srResponse.Close();
				responseStream.Close();
				myWebResponse.Close() ;
			}
			
			myWebRequest.Abort();
			myWebRequest = null;
			return rtString;			
		}
		
		/// <summary>
		/// Posts inData as a UTF-8 XML body and reads the reply as UTF-8. CodeName and
		/// ResponseCodeName play no part here.
		/// </summary>
		public string GetPageContextByXmlPost(string url, string inData)
		{
			//创建http 请求
			string rtString = "";
			HttpWebRequest myWebRequest;
			myWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
			if(this.m_ProxyUrl != null)
			{
				WebProxy myProxy = (WebProxy)myWebRequest.Proxy;
				myProxy.Address = new System.Uri(this.m_ProxyUrl);	
			}
			myWebRequest.ContentType="text/xml; charset=utf-8";
			myWebRequest.Method = "POST";
			myWebRequest.Timeout = 120000;
			myWebRequest.CookieContainer = this.m_MyCookieContainer;	
			myWebRequest.AllowAutoRedirect = true;
			myWebRequest.UserAgent="VCSoapClient";
			myWebRequest.Accept="text/xml, text/html, */*";
			// This header string has no value after the colon, so a SOAPAction header with an
			// empty value is sent.
			myWebRequest.Headers.Add("SOAPAction:");
			myWebRequest.KeepAlive = true;
			
			//写入post数据
			Stream myStream = null;
			try
			{
				myStream = myWebRequest.GetRequestStream() ;
				// The body is sent as UTF-8, which matches the charset declared in ContentType.
				myStream.Write(Encoding.GetEncoding("utf-8").GetBytes( inData), 0, Encoding.GetEncoding("utf-8").GetBytes(inData).Length);
			}
			catch(Exception e1)
			{
				throw e1;
			}
			finally
			{
				if(myStream != null) myStream.Close() ;
			}
			
			//获取http响应对象
			HttpWebResponse myWebResponse = (HttpWebResponse)myWebRequest.GetResponse();
			this.m_MyCookieContainer.Add(myWebResponse.Cookies);	

			//从http响应对象中得到内容
			Stream responseStream = null;
			StreamReader srResponse = null;
			try
			{
				responseStream = myWebResponse.GetResponseStream();	
				srResponse = new StreamReader(responseStream, Encoding.GetEncoding("utf-8"));	
				rtString = srResponse.ReadToEnd();
			}
			catch(Exception ee)
			{
				throw ee;
			}
			finally
			{
				srResponse.Close();
				responseStream.Close();
				myWebResponse.Close() ;
			}
			
			myWebRequest.Abort();
			myWebRequest = null;
			return rtString;			
		}
		
		public string GetPageContextByImagePost(string url, string fileName, string taobaoFileName, string id)
		{
			// Makes a new boundary on every call from the current tick count in hexadecimal,
			// placed after ten dashes.
			this.MultiPartBoundary = "----------" + DateTime.Now.Ticks.ToString("x");
			//创建http 请求
			string rtString = "";
			HttpWebRequest myWebRequest;
			myWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
			if(this.m_ProxyUrl != null)
			{
				WebProxy myProxy = (WebProxy)myWebRequest.Proxy;
				myProxy.Address = new System.Uri(this.m_ProxyUrl);	
			}
			// The boundary in this header must match the delimiters written below, which is why
			// the field is assigned first.
			myWebRequest.ContentType="multipart/form-data; boundary=" + this.MultiPartBoundary;
			myWebRequest.Method = "POST";
			myWebRequest.Timeout = 120000;
			myWebRequest.CookieContainer = this.m_MyCookieContainer;
			myWebRequest.AllowAutoRedirect = true;
			myWebRequest.UserAgent="taobaoa Assistant V2.0";
			
			//写入post数据
			Stream myStream = null;
			try
			{
				myStream = myWebRequest.GetRequestStream() ;
				// Two text parts come first: "id" holding the id argument and "newGoods" holding
				// the literal "true". Each part is written as a delimiter line, a
				// Content-Disposition line, a blank line, the value and a CRLF.
				StringBuilder sb = new StringBuilder();
				sb.Append("--");
				sb.Append(this.MultiPartBoundary);
				sb.Append("\r\n");

				sb.Append("Content-Disposition: form-data; name=\"");
				sb.Append("id");
				sb.Append("\"\r\n\r\n");

				sb.Append(id);
				sb.Append("\r\n");
				sb.Append("--");
				sb.Append(this.MultiPartBoundary);
				sb.Append("\r\n");
				sb.Append("Content-Disposition: form-data; name=\"");
				sb.Append("newGoods");
				sb.Append("\"\r\n\r\n");

				sb.Append("true");
				sb.Append("\r\n");
				myStream.Write(Encoding.GetEncoding(65001).GetBytes(sb.ToString( )),0,Encoding.GetEncoding(65001).GetBytes(sb.ToString( )).Length);
				System.Text.StringBuilder sbSendPost = new StringBuilder();
				
				// fileName is the local file that is read fully into memory. taobaoFileName is
				// only the name written into the part header.
				System.IO.FileStream f = new System.IO.FileStream(fileName , System.IO.FileMode.Open,System.IO.FileAccess.Read);
				byte[] postedFileBytes = new byte[f.Length];
				f.Read(postedFileBytes , 0 , (int)f.Length);
				f.Close();
				sbSendPost.Append("--");
				sbSendPost.Append(this.MultiPartBoundary);
				sbSendPost.Append("\r\n");
				sbSendPost.Append("Content-Disposition: form-data; name=\"");
				sbSendPost.Append("image");
				sbSendPost.Append("\";filename=\"");
				// The file part is labelled application/x-zip-compressed whatever the file holds.
				sbSendPost.Append(taobaoFileName + "\"\r\nContent-Type: application/x-zip-compressed\r\n\r\n");
				myStream.Write(System.Text.Encoding.GetEncoding(65001).GetBytes(sbSendPost.ToString()),0 , System.Text.Encoding.GetEncoding(65001).GetBytes(sbSendPost.ToString()).Length);
				// The raw file bytes go out unencoded between the encoded header and the closing
				// CRLF.
				myStream.Write(postedFileBytes ,0 , postedFileBytes.Length);
				myStream.Write(System.Text.Encoding.GetEncoding(65001).GetBytes("\r\n") , 0 , System.Text.Encoding.GetEncoding(65001).GetBytes("\r\n").Length);
				sb = new StringBuilder();
				// The final delimiter is the boundary with two dashes on each side, and it closes
				// the body.
				sb.Append("--" + this.MultiPartBoundary + "--");
				myStream.Write(System.Text.Encoding.GetEncoding(65001).GetBytes(sb.ToString()), 0, System.Text.Encoding.GetEncoding(65001).GetBytes(sb.ToString()).Length);
			}
			catch(Exception e1)
			{
				throw e1;
			}
			finally
			{
				if(myStream != null) myStream.Close() ;
			}
			
			//获取http响应对象
			HttpWebResponse myWebResponse = (HttpWebResponse)myWebRequest.GetResponse();
			this.m_MyCookieContainer.Add(myWebResponse.Cookies);	

			//从http响应对象中得到内容
			Stream responseStream = null;
			StreamReader srResponse = null;
			try
			{
				responseStream = myWebResponse.GetResponseStream();	
				// This reply is read as UTF-8 no matter what ResponseCodeName holds.
				srResponse = new StreamReader(responseStream, Encoding.GetEncoding("utf-8"));	
				rtString = srResponse.ReadToEnd();
			}
			catch(Exception ee)
			{
				throw ee;
			}
			finally
			{
				srResponse.Close();
				responseStream.Close();
				myWebResponse.Close() ;
			}
			
			myWebRequest.Abort();
			myWebRequest = null;
			return rtString;			
		}
		/// <summary>
		/// 根据页面URL地址获取该页面内容
		/// </summary>
		/// <param name="url">页面URL地址</param>
		/// <returns></returns>
		public string GetPageContextByPost(string url)
		{
			// Builds a multipart body from the queues: first one part per queued file, then one
			// part per queued field, then the closing delimiter. A fresh boundary is made for each
			// call, as in the image POST.
			this.MultiPartBoundary = "----------" + DateTime.Now.Ticks.ToString("x");
			//创建http 请求
			string rtString = "";
			HttpWebRequest myWebRequest;
			myWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
			if(this.m_ProxyUrl != null)
			{
				WebProxy myProxy = (WebProxy)myWebRequest.Proxy;
				myProxy.Address = new System.Uri(this.m_ProxyUrl);	
			}
			myWebRequest.ContentType="multipart/form-data; boundary=" + this.MultiPartBoundary;
			myWebRequest.Method = "POST";
			myWebRequest.Timeout = 120000;
			myWebRequest.CookieContainer = this.m_MyCookieContainer;
			myWebRequest.AllowAutoRedirect = true;
			myWebRequest.UserAgent="Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727; InfoPath.1) Web-Sniffer/1.0.24";
			
			//写入post数据
			Stream myStream = null;
			try
			{
				myStream = myWebRequest.GetRequestStream() ;
				for(int i=0;i<this.m_PostFileAL.Count; i++)
				{
					// Index 0 is the field name and index 1 is the local path. Util.GetFileName is
					// given that path to produce the name sent in the header.
					string[] valueStrArr = this.m_PostFileAL[i].ToString().Split('@');
					//获取文件名字
					string fileName = Util.GetFileName(valueStrArr[1]);
					
					StringBuilder sb = new StringBuilder();
					//针对每个文件来操作
					System.IO.FileStream f = new System.IO.FileStream(valueStrArr[1] , System.IO.FileMode.Open,System.IO.FileAccess.Read);
					byte[] postedFileBytes = new byte[f.Length];
					f.Read(postedFileBytes , 0 , (int)f.Length);
					f.Close();
					sb.Append("--");
					sb.Append(this.MultiPartBoundary);
					sb.Append("\r\n");
					sb.Append("Content-Disposition: form-data; name=\"");
					sb.Append(valueStrArr[0]);
					sb.Append("\";filename=\"");
					// The filename header carries the short name from Util.GetFileName. Every file is
					// labelled image/pjpeg, whatever its contents.
					sb.Append(fileName + "\"\r\nContent-Type: image/pjpeg\r\n\r\n");
					// Part headers in this method are encoded with code page 54936, while the
					// image POST uses 65001.
					myStream.Write(Encoding.GetEncoding(54936).GetBytes(sb.ToString()),0 , Encoding.GetEncoding(54936).GetBytes(sb.ToString()).Length);
					myStream.Write(postedFileBytes ,0 , postedFileBytes.Length);
					myStream.Write(Encoding.GetEncoding(54936).GetBytes("\r\n") , 0 , Encoding.GetEncoding(54936).GetBytes("\r\n").Length);
				}
				
				
				StringBuilder sbPost = new StringBuilder();
				// For the fields a=1 and b=2 and boundary B, this appends
				// "--B\r\nContent-Disposition: form-data; name=\"a\"\r\n\r\n1\r\n" and then the
				// same for b, before the closing "--B--".
				for(int i = 0 ; i < this.m_PostDataNVC.Count ; i ++)
				{
					sbPost.Append("--");
					sbPost.Append(this.MultiPartBoundary);
					sbPost.Append("\r\n");
					sbPost.Append("Content-Disposition: form-data; name=\"");
					sbPost.Append(this.m_PostDataNVC.GetKey(i));
					sbPost.Append("\"\r\n\r\n");
					sbPost.Append(this.m_PostDataNVC.Get(i));
					sbPost.Append("\r\n");
				}
				sbPost.Append("--" + this.MultiPartBoundary + "--");
				myStream.Write(Encoding.GetEncoding(54936).GetBytes(sbPost.ToString()), 0, Encoding.GetEncoding(54936).GetBytes(sbPost.ToString()).Length);
			}
			catch(Exception e1)
			{
				throw e1;
			}
			finally
			{
				if(myStream != null) myStream.Close() ;
			}
			
			//获取http响应对象
			HttpWebResponse myWebResponse = (HttpWebResponse)myWebRequest.GetResponse();
			this.m_MyCookieContainer.Add(myWebResponse.Cookies);	

			//从http响应对象中得到内容
			Stream responseStream = null;
			StreamReader srResponse = null;
			try
			{
				responseStream = myWebResponse.GetResponseStream();	
				srResponse = new StreamReader(responseStream, Encoding.GetEncoding(this.m_ResponseCodeName));	
				rtString = srResponse.ReadToEnd();
			}
			catch(Exception ee)
			{
				throw ee;
			}
			finally
			{
				if(srResponse != null) srResponse.Close();
				responseStream.Close();
				myWebResponse.Close() ;
			}
			
			myWebRequest.Abort();
			myWebRequest = null;
			// The queues are emptied only on this path. If anything above throws, the queued files
			// and fields stay and are sent again by the next call.
			this.m_PostFileAL.Clear();
			this.m_PostDataNVC.Clear();
			return rtString;			
		}
		/// <summary>
		/// The reply is decoded with CodeName rather than ResponseCodeName. The form ContentType
		/// header is set even though no body is sent.
		/// </summary>
		public string GetPageContextByGet(string url)
		{
			//创建http 请求
			string rtString = "";
			HttpWebRequest myWebRequest;
			myWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
			if(this.m_ProxyUrl != null)
			{
				WebProxy myProxy = (WebProxy)myWebRequest.Proxy;
				myProxy.Address = new System.Uri(this.m_ProxyUrl);	
			}
			myWebRequest.ContentType = "application/x-www-form-urlencoded";
			myWebRequest.Method = "GET";
			myWebRequest.Timeout = 120000;
			myWebRequest.CookieContainer = this.m_MyCookieContainer;
			myWebRequest.AllowAutoRedirect = true;
			myWebRequest.UserAgent="Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727; InfoPath.1) Web-Sniffer/1.0.24";
			
			//获取http响应对象
			HttpWebResponse myWebResponse = (HttpWebResponse)myWebRequest.GetResponse();
			this.m_MyCookieContainer.Add(myWebResponse.Cookies);	

			//从http响应对象中得到内容
			Stream responseStream = null;
			StreamReader srResponse = null;
			try
			{
				responseStream = myWebResponse.GetResponseStream();	
				srResponse = new StreamReader(responseStream, Encoding.GetEncoding(this.m_CodeName));	
				rtString = srResponse.ReadToEnd();
			}
			catch(Exception ee)
			{
				throw ee;
			}
			finally
			{
				if(srResponse != null) srResponse.Close();
				responseStream.Close();
				myWebResponse.Close() ;
			}
			
			myWebRequest.Abort();
			myWebRequest = null;
			return rtString;
		}
		
		/// <summary>
		/// 按指定编码格式返回被编码后的字符数组
		/// </summary>
		/// <param name="encodeStr">要被编码的字符串</param>
		/// <param name="codeName">编码格式</param>
		/// <returns></returns>
		private byte[] GetEncodedStr(string encodeStr, string codeName)
		{
			// Encoding.GetEncoding throws an ArgumentException for a name it does not recognise.
			byte[] endocedBytes = Encoding.GetEncoding(codeName).GetBytes(encodeStr);
			return endocedBytes;
		}
	
	}
}
