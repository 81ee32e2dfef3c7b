/*
 * Drives one board gem's sprite: frame animations from SpriteData.DicCoinSprite, a hint flash,
 * angry and time-up variants, and moves to grid cells. Start caches the renderer and records the
 * first sprite seen for each CoinType in a shared static dictionary. hintCoroutine later restores
 * the normal look from that dictionary, and the sprite-setting methods all need Start to have run.
 * isMovingGem is set by Start and SetTargetPosition, and cleared when the iTween move completes or
 * by a fixed placement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Coin : MonoBehaviour {

    /// <summary>
    /// With dealay 0.125 s, three frames last 0.375 s, the same as AnimationTime.
    /// </summary>
    private const int spriteLength=3;
	private const float dealay=0.125f;
	public CoinType Type;
	public static float AnimationTime=0.375f;

	/// <summary>
	/// Static and shared by all coins; the first coin of each type to start decides the resting
	/// sprite.
	/// </summary>
	private static Dictionary<CoinType, Sprite> dicSprite=new Dictionary<CoinType, Sprite>();
    private SpriteRenderer mSpriteRenderer;
	
	private bool hint=false;
	public bool isAngry=false;
	public bool isMovingGem=false;

	void Start () {
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        if (!dicSprite.ContainsKey(Type)){
			dicSprite[Type]=GetComponent<SpriteRenderer>().sprite;
        }
        isMovingGem = true;
    }
	
	public void SetIsAngryCoin(){
		// Switches only when an angry sprite exists for this type; otherwise isAngry stays false.
		if(SpriteData.GetAngryCoinSprite(Type)!=null){
			mSpriteRenderer.sprite=SpriteData.GetAngryCoinSprite(Type);
			isAngry=true;
		}
	}
	
	public void SetIsTimeUpCoin(){
		Debug.Log("Call SetIsTimeUpCoin");
		mSpriteRenderer.sprite = SpriteData.GetTimeUpCoinSprite(Type);
    }

	public IEnumerator BasicGetAnimation(){
		// StopAllCoroutines can cancel a running hint before it clears its flag, so hint is reset
		// here; otherwise OnHint would stay blocked.
		StopAllCoroutines();
		hint=false;
		yield return StartCoroutine(GetAnimation());
	}
	
	public IEnumerator GetAnimation(){
			float startTime=Time.time;
			int currentFrame=0;
			Sprite[] sprArr=SpriteData.DicCoinSprite[Type];
			while(currentFrame<spriteLength){
				// Stops early if the renderer is destroyed mid-animation.
				if (!mSpriteRenderer) yield break;
				mSpriteRenderer.sprite = sprArr[currentFrame];
				yield return new WaitForSeconds(dealay);
				currentFrame++;
			}
	}
	
	public void OnHint(){
		// Ignores repeated calls while a hint is playing, so hint animations never overlap.
		if(hint){
			return;
		}
		hint=true;
		StartCoroutine("hintCoroutine");
	}
	
	public IEnumerator GetAnimationWithEffect(GameObject effect, Transform parent, float x, float y){
		yield return StartCoroutine("GetAnimation");
		GameObject destroyingParticle = Instantiate(effect, new Vector3(x, y, -2), Quaternion.identity) as GameObject;	// 보석 제거 애니메이션
		destroyingParticle.transform.parent = parent;
		// The particle object is removed one second after it is spawned.
		Destroy(destroyingParticle, 1f);
    }

	public IEnumerator GetAnimationAndDestroy(){
		yield return StartCoroutine(GetAnimation());
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Plays the frame sequence twice (about 0.75 s), then restores the angry or normal resting
	/// sprite.
	/// </summary>
	IEnumerator hintCoroutine(){
		yield return StartCoroutine("GetAnimation");
		yield return StartCoroutine("GetAnimation");
		if(isAngry){
			mSpriteRenderer.sprite=SpriteData.GetAngryCoinSprite(Type);
		}
		else{
			mSpriteRenderer.sprite = dicSprite[Type];
		}
		hint=false;
    }

	public bool IsAngryCoin() {
		return isAngry;
    }
	
	public void SetTargetFixedPosion(int w , int h){
		Vector3 targetPos = new Vector3(w, h, -1);
		transform.localPosition = targetPos;
		isMovingGem = false;
	}
	
	public void SetTargetPosition(int w, int h)
	{
		isMovingGem = true;
		Vector3 targetPos = new Vector3(w, h, -1);
		// iTween sends MovingCompleted to this object after 0.3 s, which clears isMovingGem.
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "islocal", true, "time", 0.3f, "oncomplete", "MovingCompleted"));
	}

	void MovingCompleted()
	{
		isMovingGem = false;
	}
}
