/*
 * Every 15 seconds Update starts a coroutine that fetches a page, reads its text as an image
 * address, downloads that image onto pageMaterial and destroys the previous texture. The loading
 * flag keeps two downloads from overlapping.
 */
using UnityEngine;
using System.Collections;
 
public class WebPager : MonoBehaviour 
{
	private const string converterURL = "http://en.wikipedia.org/wiki/Special:Random";
	public Material pageMaterial;
	
	private bool loading = false;
	
	private Texture lastTexture;
	
	private float nextUpdate = 0.0f;
	
	public void LoadPageToMaterial()
	{
        StartCoroutine(MyLoadPage());
    }
	
	public bool 
	isLoading { get {return loading;} }
	
	private IEnumerator MyLoadPage()
	{
		WWW www = new WWW(converterURL); 
		while(!www.isDone) yield return www; 
		Debug.Log(www.url);
		if(www.error == null)
		{
			// The first response body is used as the image URL.
			string url = www.data;
			www.Dispose();
			// load image from url
			www = new WWW(url); 
			while(!www.isDone) yield return www; 
			if(www.error == null)
			{
				pageMaterial.mainTexture = www.texture;
				www.Dispose();
				// clear memory of last texture
				if(lastTexture != null)
					DestroyImmediate(lastTexture);
				lastTexture = pageMaterial.mainTexture;
			}
			// error downloading img
			else 
			{
				Debug.Log("error getting img data '"+www.error+"'");
				www.Dispose();
			}
		}
		// error downloading url
		else 
		{
			Debug.Log("error getting img url '"+www.error+"'");
			www.Dispose();
		}
		// Cleared on every path so Update can schedule the next load.
		loading = false;
	}
	
	void Update()
	{
		if(!isLoading && Time.time > nextUpdate)
		{
			LoadPageToMaterial();
			loading = true;
			// The 15 seconds count from the start of a load, not its end.
			nextUpdate = Time.time + 15.0f;
		}
	}
}
