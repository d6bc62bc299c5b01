/*
 * Animates a pig object and ends it by fire or by rescue. At start it flips twelve frames on
 * pig1Material while floating, then turns on gravity, switches to pig2Material and runs an endless
 * four-frame loop. A Fire hit freezes the pig and runs DeadPig, which spawns a particle and
 * destroys it. A Mat hit runs resquePig, which adds score, messages the Control object and
 * destroys it. Shared static state on stageControl pauses the pig (item3Flag) and counts pigs;
 * Awake must find Control before resquePig can use it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class stagePig : MonoBehaviour {

	//凄い重い処理になるのでControlを検索して持って来る
	private GameObject control;
	
	
	//ピグのテクスチャクラスの設定
	public Material pig1Material;
	/// <summary>
	/// Twelve intro frames shown in order on pig1Material by StartPigAnimation.
	/// </summary>
	public Texture2D pig1_1Texture;
	public Texture2D pig1_2Texture;
	public Texture2D pig1_3Texture;
	public Texture2D pig1_4Texture;
	public Texture2D pig1_5Texture;
	public Texture2D pig1_6Texture;
	public Texture2D pig1_7Texture;
	public Texture2D pig1_8Texture;
	public Texture2D pig1_9Texture;
	public Texture2D pig1_10Texture;
	public Texture2D pig1_11Texture;
	public Texture2D pig1_12Texture;
	
	/// <summary>
	/// Loop frames shown on pig2Material after the intro ends.
	/// </summary>
	public Material pig2Material;
	public Texture2D pig2_1Texture;
	public Texture2D pig2_2Texture;
	public Texture2D pig2_3Texture;
	public Texture2D pig2_4Texture;
	
	
	/// <summary>
	/// Two death frames; DeadPig shows them in turn.
	/// </summary>
	public Material pig3Material;
	public Texture2D pig3_1Texture;
	public Texture2D pig3_2Texture;
	
	/// <summary>
	/// Rescue frames, animated in the same loop as pig2 so they are already moving when resquePig
	/// switches to pig4Material.
	/// </summary>
	public Material pig4Material;
	public Texture2D pig4_1Texture;
	public Texture2D pig4_2Texture;
	public Texture2D pig4_3Texture;
	//ピグのテクスチャクラスの設定
	
	public GameObject pigParticle;
	
	//サウンドを取得しておく
	public AudioClip sePig1;
	public AudioClip sePig2;
	public AudioClip sePig3;

	// Use this for initialization
	//最初の時の設定なので
	public void Awake ()
	{
		//さっき説明したように重いので
		control = GameObject.Find ("Control");
	}
	
	// Use this for initialization
	public void Start ()
	{
        StartCoroutine (StartPigAnimation ());
	}
	
	// Update is called once per frame
	public void Update () {
		// Gravity is only on after the intro, so item3Flag affects physics only then; calling
		// Sleep every frame keeps the body from waking on its own.
		if (rigidbody.useGravity) {
			if (stageControl.item3Flag) {
				rigidbody.Sleep ();
			} else {
				rigidbody.WakeUp();
			}
		}
	}
	
	public void OnCollisionEnter(Collision collision) {
		//ピグに当たったらしかるべきである
		if (collision.gameObject.tag == "Pig"){
			audio.PlayOneShot(sePig1);
		}
		
		//火に当たったら
		if (collision.gameObject.tag == "Fire"){
			//泣く〜
			audio.PlayOneShot(sePig2);
			// Kinematic so physics no longer moves the pig while the death frames play.
			rigidbody.isKinematic = true;
			gameObject.renderer.material = pig3Material;
			StartCoroutine (DeadPig ());
		}
		
		//もし救助物質石にに当たったら救えると
		if (collision.gameObject.tag == "Mat"){
			StartCoroutine (resquePig());
		}
	}
	
	public void OnDestroy ()
	{
		// Both DeadPig and resquePig end in Destroy, so this one decrement covers either ending.
		stageControl.playerCount --;
	}
	
	public IEnumerator StartPigAnimation()
	{
		//宙に浮いてるりピグをアニメーションさせます
		pig1Material.mainTexture = pig1_1Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_2Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_3Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_4Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_5Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_6Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_7Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_8Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_9Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_10Texture;
		yield return new WaitForSeconds(0.1f);
		pig1Material.mainTexture = pig1_11Texture;
		// Frame eleven is held twice as long; the whole intro lasts 1.3 s (ten waits of 0.1, one
		// of 0.2, then a final 0.1).
		yield return new WaitForSeconds(0.2f);
		pig1Material.mainTexture = pig1_12Texture;
		yield return new WaitForSeconds(0.1f);
		
		// This also turns on the item3Flag checks in Update.
		rigidbody.useGravity = true;
		gameObject.renderer.material = pig2Material;
		
		audio.PlayOneShot(sePig1);
		
		// PlayPigAnimation never returns and stops only when the object is destroyed.
		StartCoroutine (PlayPigAnimation());
	}
	
	public IEnumerator PlayPigAnimation()
	{
		//ループで呼び出す用の回数を持って来る
		int loopCount = 0;

        while (true)
        {
			// While item3Flag is set, loopCount stays the same but the wait still runs, so the
			// animation picks up from the same frame.
			if (stageControl.item3Flag == false) {
				switch (loopCount){
				case 0:
					pig2Material.mainTexture = pig2_1Texture;
					pig4Material.mainTexture = pig4_1Texture;
					break;
				case 1:
					pig2Material.mainTexture = pig2_2Texture;
					pig4Material.mainTexture = pig4_2Texture;
					break;
				case 2:
					pig2Material.mainTexture = pig2_3Texture;
					pig4Material.mainTexture = pig4_3Texture;
					break;
				case 3:
					pig2Material.mainTexture = pig2_4Texture;
					// pig4 has no fourth frame, so its sequence goes 1,2,3,2; one full cycle takes
					// 4 × 0.25 = 1 s.
					pig4Material.mainTexture = pig4_2Texture;
					break;
				}
				
				//値を加算しとくと繰り返し用になります
				loopCount++;
				
				//１回転する毎にリセット
				if (loopCount >= 4) loopCount = 0;
			}
			
			yield return new WaitForSeconds(0.25f); 
        } 
	}
	
	public IEnumerator DeadPig()
	{
		pig3Material.mainTexture = pig3_1Texture;
		
		yield return new WaitForSeconds(0.4f);
		
		pig3Material.mainTexture = pig3_2Texture;
		
		yield return new WaitForSeconds(0.2f);
		
		// The particle appears 0.6 s after the fire contact.
		Instantiate (pigParticle, transform.position, transform.rotation);
		
		Destroy (gameObject);
	}
	
	public IEnumerator resquePig()
	{
		gameObject.renderer.material = pig4Material;
		
		yield return new WaitForSeconds(1.0f); 
		
		//×1000にボーナスになります
		stageControl.Score += 1000;
		// Score and text are set first; after that, Control's DrawMessage is called with this pig
		// as its argument.
		stageControl.messageStr = "+1000";
		
		//重いのは分かっているのだが
		//コントロールの命令まで使わせておく
		control.gameObject.SendMessage ("DrawMessage", gameObject);
		stageControl.playerResqueCount ++;
		
		// Destroy takes effect at the end of the frame, so the next line still runs.
		Destroy (gameObject);
		// Played on Control's source, which outlives this pig.
		control.audio.PlayOneShot(sePig3);
	}
}
