/*
 * Handles a falling bomb or pickup according to its tag. Bombs cycle through four textures. A
 * selected pickup sets one of the stageControl item flags. A selected bomb, or any of these
 * objects landing on the field, runs destroyBomb, which briefly enlarges the collider and then
 * removes the object. item3Flag pauses physics and the bomb animation.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class stageItem : MonoBehaviour
{
    GameObject control;

    public Material bomb1Material;
    public Texture2D bomb1_1Texture;
    public Texture2D bomb1_2Texture;
    public Texture2D bomb1_3Texture;
    public Texture2D bomb1_4Texture;

  	public GameObject bomb1Particle;
  	public GameObject item1Particle;
  	public GameObject item2Particle;
  	public GameObject item3Particle;

	public AudioClip seBomb;
	public AudioClip seItem;
	public AudioClip seItem1;
	public AudioClip seItem2;
	public AudioClip seItem3;

    public void Awake () {
        control = GameObject.Find("Control");
    }

    public void Start () {
        bomb1Material.mainTexture = bomb1_1Texture;
        StartCoroutine("PlayBombAnimation");
    }

    public void Update () {
        // Sleep or WakeUp runs every frame, so clearing item3Flag resumes falling on the next
        // Update.
        if(stageControl.item3Flag) rigidbody.Sleep();
        else rigidbody.WakeUp();

        // Selection is compared every frame, so the object acts on the first Update after it
        // becomes stageControl.selectedItem.
        if(tag == "Bomb1") {
            if(gameObject == stageControl.selectedItem) StartCoroutine("destroyBomb", 1);
        } else if(tag == "Item1") {
            if(gameObject == stageControl.selectedItem) getItem(1);
        } else if(tag == "Item2") {
            if(gameObject == stageControl.selectedItem) getItem(2);
        } else if(tag == "Item3") {
            if(gameObject == stageControl.selectedItem) getItem(3);
        }
    }

    public void OnCollisionEnter(Collision collision) {
        if(tag == "Bomb1") {
            if(collision.gameObject.tag == "Field") {
                // The blast runs when a bomb or pickup lands on the field; destroyBomb removes it.
                StartCoroutine("destroyBomb", 1);
            }
        } else if(tag == "Item1" || tag == "Item2" || tag == "Item3") {
            if(collision.gameObject.tag == "Field") {
                StartCoroutine("destroyBomb", 1);
            }
        }
	}

    /// <summary>
    /// Shows textures 1, 2, 3, 4, 3, 2, each for 0.25 s, giving a 1.5 s cycle. While item3Flag is
    /// set the step does not advance but the wait still runs, so the current frame holds. Other
    /// tags end at once.
    /// </summary>
    public IEnumerator PlayBombAnimation() {
         if(tag == "Bomb1") {
            var loopCount = 0;
            while(true) {
                if(!stageControl.item3Flag) {
                    switch(loopCount) {
                         case 0:
                               bomb1Material.mainTexture = bomb1_1Texture;
                               break;
                         case 1:
                               bomb1Material.mainTexture = bomb1_2Texture;
                               break;
                         case 2:
                               bomb1Material.mainTexture = bomb1_3Texture;
                               break;
                         case 3:
                               bomb1Material.mainTexture = bomb1_4Texture;
                               break;
                         case 4:
                               bomb1Material.mainTexture = bomb1_3Texture;
                               break;
                         case 5:
                               bomb1Material.mainTexture = bomb1_2Texture;
                               break;
                   }
                   loopCount ++;
                   if(loopCount >= 6) loopCount = 0;
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    /// <summary>
    /// Only type 1 does anything. The box grows to 20 on each side for 0.1 s, so nearby objects
    /// such as fires, which score Bomb1 contacts, can touch it before it is removed.
    /// </summary>
    public IEnumerator destroyBomb(int type) {
        var collider = GetComponent<BoxCollider>();

        switch(type) {
            case 1:
                Instantiate(bomb1Particle, transform.position, transform.rotation);
                collider.size = new Vector3(20, 20, 20);
                break;
        }
        yield return new WaitForSeconds(0.1f);

        Destroy(gameObject);
        // Played through Control's audio source, which outlives this object.
        control.audio.PlayOneShot(seBomb);
    }

    public void getItem(int type) {
        // Destroy takes effect at the end of the frame, so this object's position is still valid
        // for spawning the particles below.
        Destroy(gameObject);
        control.audio.PlayOneShot(seItem);
        switch(type) {
            case 1:
                stageControl.item1Flag = true;
                Instantiate(item1Particle, transform.position, transform.rotation);
        		control.audio.PlayOneShot(seItem1);
                break;
            case 2:
                stageControl.item2Flag = true;
                Instantiate(item2Particle, transform.position, transform.rotation);
        		control.audio.PlayOneShot(seItem2);
                break;
            case 3:
                stageControl.item3Flag = true;
                Instantiate(item3Particle, transform.position, transform.rotation);
        		control.audio.PlayOneShot(seItem3);
                break;
        }
    }
}
