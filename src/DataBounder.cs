/*
 * Generic MonoBehaviour base for server access: Awake picks a base server address by platform, two
 * coroutines fetch XML over HTTP, and Instance finds or creates one T. The fetches send the
 * dictionary as form fields, parse the reply as XML rooted at a document node, pass its DATA node
 * to the caller's callback, and turn the MESSAGE text into a ServerERROR value. Instance and
 * OnApplicationQuit share a static flag so no new object is made once the application starts
 * quitting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class DataBounder<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;
	
	/// <summary>
	/// The MESSAGE text must equal one of these names exactly, case included, to be recognised.
	/// </summary>
	public enum ServerERROR{
		NONE_ERROR,			//	에러 없음
		NULL_CODE,			//	NUll 값에러
		SERVER_WORKING,		//	서버 동작중 
		PARSE_ERROR, 		//	문제가 있는  에러코드
		NATIVE_ERRORCODE,	//	Native에러
		SERVER_CONNECT_FAIL,//	서버 연결 실패
		DB_CONNECT_FAIL,	//	DB연결 실패
		WRONG_QUERY,		//	잘못된쿼리
		XML_ERROR,			//	XML 에러
	}
	protected string ServerAddress = string.Empty;				//	서버주소
	public static bool DATA_COMPLETE = false;
	
	/// <summary>
	/// Counted with Time.deltaTime, so it measures scaled game time and stalls while Time.timeScale
	/// is 0.
	/// </summary>
	private readonly float WAIT_FOR_WWW_DELAYTIME = 30.0f; // 딜레이 걸리면 웹함수 파괴
	
	private readonly string NODE_NAME_PARENTS = "document";			// Node : (문서의)부모
	private readonly string NODE_NAME_MESSAGE = "MESSAGE";			// Node : 서버이상코드검출용 노드
	private readonly string NODE_NAME_DATA = "DATA";					// Node : 데이터 노드 실명
	
	/// <summary>
	/// Static fields of a generic class exist once per closed type, so each DataBounder&lt;T&gt;
	/// has its own instance, lock and quitting flag.
	/// </summary>
	private static object _lock = new object();
	private static bool applicationIsQuitting = false;
	
	/// <summary>
	/// A platform not listed here leaves ServerAddress empty.
	/// </summary>
	void Awake(){
		switch (PlatformManager.platform) {
		case PLATFORMTYPE.ANDROID:
			 ServerAddress = "https://dev-server.example/bitGameMobile/puzzle/"; 
			break;
			
		case PLATFORMTYPE.FACEBOOK:
			ServerAddress="https://www.game-server.example/bitGameMobile/puzzle/";
			break;
		case PLATFORMTYPE.IOS:
			ServerAddress="https://www.game-server.example/bitGameMobile/puzzle/";
			break;
		case PLATFORMTYPE.WEB:
			ServerAddress="https://www.game-server.example/bitGameWeb/puzzle/";
			break;
		}
	}
	
	// Error Codes ------------------------------------------------------------
	#region Error Code
	public IEnumerator GetDatabyXML(Dictionary<string, string> _dictionary, System.Action<XmlNode> _dataNode, string _URL)
	{
		ServerERROR Error = ServerERROR.NONE_ERROR;
		
		WWW web=null;
		
		// A null dictionary gives a plain GET; otherwise the fields are sent as a POST form.
		if (_dictionary!=null)
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> post_arg in _dictionary)
			{
				form.AddField(post_arg.Key, post_arg.Value);
			}
			
			web = new WWW(_URL, form);
		}
		else 
		{
			web = new WWW(_URL);
		}
		
		float delaytimer = 0f;
		
		// Example: at 60 fps each frame adds about 0.0167 s, so the loop gives up after roughly
		// 1800 frames.
		while (!web.isDone) {
			delaytimer += Time.deltaTime;
			if(delaytimer >= WAIT_FOR_WWW_DELAYTIME) {
				break;
			}
			yield return null;
		}
		
		// False only when the wait timed out, which is reported as SERVER_CONNECT_FAIL below.
		if(web.isDone) {
			if(!string.IsNullOrEmpty(web.error)) 
			{
				Error = ServerERROR.NATIVE_ERRORCODE;
				Debug.LogError(web.error);
			}
			else {
				try {
					XmlDocument doc = new XmlDocument();
					// With no resolver, LoadXml does not fetch external DTDs or entities.
					doc.XmlResolver = null;
				
					doc.LoadXml(web.text.Trim()); // 공백은 잘라주고
					
					XmlNode parents = doc.SelectSingleNode(NODE_NAME_PARENTS);
					// A missing document or MESSAGE node raises NullReferenceException, which the
					// XmlException handler does not catch.
					string errorMessage = parents.SelectSingleNode(NODE_NAME_MESSAGE).InnerText;
					
					// The callback runs before MESSAGE is checked, so it gets the DATA node, or
					// null when absent, even when the server reports an error.
					_dataNode(parents.SelectSingleNode(NODE_NAME_DATA));
					
					bool parsingChker = false;
					// Example: MESSAGE "WRONG_QUERY" sets Error to WRONG_QUERY; "wrong_query"
					// matches no name and gives PARSE_ERROR.
					foreach(string _serverMsg in System.Enum.GetNames(typeof(ServerERROR))) {
					    if(errorMessage == _serverMsg) {
							if(System.Enum.IsDefined(typeof(ServerERROR),_serverMsg)) {
								parsingChker = true;
								Error = (ServerERROR)System.Enum.Parse(typeof(ServerERROR), _serverMsg, true);
							}
							break;
					    }
		        	}
					
					if(!parsingChker) {
						Error = ServerERROR.PARSE_ERROR;
					}
					
				} catch(XmlException e) {
					Debug.Log(e);
					Error = ServerERROR.XML_ERROR;
				}
			}
		}
		else 
		{
			Error = ServerERROR.SERVER_CONNECT_FAIL;
			Debug.LogError(web.error);
		}
		// Runs after success, native error and timeout alike.
		web.Dispose();
	}
	
	/// <summary>
	/// Same parsing as GetDatabyXML, but always posts through HTTP.Request with synchronous set,
	/// and an empty response text gives NATIVE_ERRORCODE; the dictionary must not be null, since it
	/// is always enumerated.
	/// </summary>
	public IEnumerator GetDatabyXMLbyIOS(Dictionary<string, string> _dictionary, System.Action<XmlNode> _dataNode, string _URL)
	{
		ServerERROR Error = ServerERROR.NONE_ERROR;
	
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in _dictionary)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		
		
		HTTP.Request request = new HTTP.Request("post", _URL, form);
		request.synchronous=true;
        request.Send(null);
		
		float delaytimer = 0f;
		
		while (!request.isDone) {
			delaytimer += Time.deltaTime;
			if(delaytimer >= WAIT_FOR_WWW_DELAYTIME) {
				break;
			}
			yield break;
		}
		
		Debug.Log(_URL);
		if(string.IsNullOrEmpty(request.response.Text)) 
		{
			Error = ServerERROR.NATIVE_ERRORCODE;
		}
		else 
		{
			
			Debug.Log(request.response.Text);
			
			try {
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
			
					doc.LoadXml(request.response.Text.Trim()); // 공백은 잘라주고
					
					XmlNode parents = doc.SelectSingleNode(NODE_NAME_PARENTS);
					string errorMessage = parents.SelectSingleNode(NODE_NAME_MESSAGE).InnerText;
					
					_dataNode(parents.SelectSingleNode(NODE_NAME_DATA));
					
					bool parsingChker = false;
					foreach(string _serverMsg in System.Enum.GetNames(typeof(ServerERROR))) {
					    if(errorMessage == _serverMsg) {
							if(System.Enum.IsDefined(typeof(ServerERROR),_serverMsg)) {
								parsingChker = true;
								Error = (ServerERROR)System.Enum.Parse(typeof(ServerERROR), _serverMsg, true);
							}
							break;
					    }
		        	}
					
					if(!parsingChker) {
						Error = ServerERROR.PARSE_ERROR;
					}
					
				} catch(XmlException e) {
					Debug.Log(e);
					Error = ServerERROR.XML_ERROR;
				}
		}
		
	}
	
	#endregion
	// ------------------------------------------------------------------------
		
		
		
		
	public static T Instance
	{
		
		get
		{
			// Once the application has begun to quit, this returns null for every later access.
			if (applicationIsQuitting) {
				
				return null;
			}
			// The lock keeps two concurrent first accesses from each creating an object.
			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (T)FindObjectOfType(typeof(T));		
					// With more than one T in the scene, the first one found is returned and
					// nothing is created.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						return _instance;
					}

					if (_instance == null)
					{
						// Reached only when no T exists; DontDestroyOnLoad keeps the new object
						// across scene loads.
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) " + typeof(T).ToString();
						
						DontDestroyOnLoad(singleton);
					}
				}
				return _instance;
			}
		}
	}
	
	protected void OnApplicationQuit () {
		applicationIsQuitting = true;
	}
}
