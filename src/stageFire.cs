/*
 * Grows or shrinks a fire's footprint (x and z scale) each frame, but only while
 * stageControl.State is 3. It then picks one of four materials from the x scale and moves the box
 * collider up or down around scale 1. item2Flag shrinks the fire, item3Flag without item2Flag
 * freezes it, and with neither flag it grows. Water hits cut the scale and add score. A Bomb1
 * contact adds 300, asks Control to show a message and removes the fire.
 */
using System;
using UnityEngine;

[Serializable]
public class stageFire : MonoBehaviour
{
    /// <summary>
    /// Found by name in Awake, so a scene object named Control must exist before any bomb reaches a
    /// fire.
    /// </summary>
    GameObject control;

    /// <summary>
    /// Chosen by x scale band: fire1 up to 0.9, fire2 above 0.9 to 1.0, fire3 above 1.0 to 1.7,
    /// fire4 above 1.7.
    /// </summary>
    public Material fire1Material;
    public Material fire2Material;
    public Material fire3Material;
    public Material fire4Material;

	public AudioClip seFire;

    public void Awake() {
        control = GameObject.Find("Control");
    }

    public void Update () {
        if (stageControl.State == 3) {
        var collider = GetComponent<BoxCollider>();

            // Bands are checked top down on x alone, and z changes by the same amounts. If x is 0
            // or below, no band matches and only the collider center is set.
            if(transform.localScale.x > 1.7f) {
                // item2Flag wins over item3Flag. Growth here runs only below 2, so at 1.99 with a
                // 0.05 s frame x gains 0.015, reaches 2.005 and then stops.
                if(stageControl.item2Flag) {
                    transform.localScale -= new Vector3(0.15f * Time.deltaTime, 0f, 0f);
                    transform.localScale -= new Vector3(0f, 0f, 0.15f * Time.deltaTime);
                } else if(!stageControl.item3Flag) {
                    if(transform.localScale.x < 2f) {
                        transform.localScale += new Vector3(0.3f * Time.deltaTime, 0f, 0f);
                        transform.localScale += new Vector3(0f, 0f, 0.3f * Time.deltaTime);
                    }
                }
                if(renderer.material != fire4Material) renderer.material = fire4Material;
            } else if(transform.localScale.x <= 1.7f && transform.localScale.x > 1.35f) {
                if(stageControl.item2Flag) {
                    transform.localScale -= new Vector3(0.3f * Time.deltaTime, 0f, 0f);
                    transform.localScale -= new Vector3(0f, 0f, 0.3f * Time.deltaTime);
                } else if(!stageControl.item3Flag) {
                    transform.localScale += new Vector3(0.15f * Time.deltaTime, 0f, 0f);
                    transform.localScale += new Vector3(0f, 0f, 0.15f * Time.deltaTime);
                }
                if(renderer.material != fire3Material) renderer.material = fire3Material;
            } else if(transform.localScale.x <= 1.35f && transform.localScale.x > 1.0f) {
                if(stageControl.item2Flag) {
                    transform.localScale -= new Vector3(0.15f * Time.deltaTime, 0f, 0f);
                    transform.localScale -= new Vector3(0f, 0f, 0.15f * Time.deltaTime);
                } else if(!stageControl.item3Flag) {
                    transform.localScale += new Vector3(0.075f * Time.deltaTime, 0f, 0f);
                    transform.localScale += new Vector3(0f, 0f, 0.075f * Time.deltaTime);
                }
                if(renderer.material != fire3Material) renderer.material = fire3Material;
            } else if(transform.localScale.x <= 1.0f && transform.localScale.x > 0.9f) {
                if(stageControl.item2Flag) {
                    if(transform.localScale.x > 0.1f) {
                        transform.localScale -= new Vector3(0.15f * Time.deltaTime, 0f, 0f);
                        transform.localScale -= new Vector3(0f, 0f, 0.15f * Time.deltaTime);
                    }
                } else if(!stageControl.item3Flag) {
                    transform.localScale += new Vector3(0.075f * Time.deltaTime, 0f, 0f);
                    transform.localScale += new Vector3(0f, 0f, 0.075f * Time.deltaTime);
                }
                if(renderer.material != fire2Material) renderer.material = fire2Material;
            } else if(transform.localScale.x <= 0.9f && transform.localScale.x > 0.0f) {
                // Below 0.9 the fire grows slowest, at 0.05 per second. Under item2Flag it shrinks
                // only while x is above 0.1, so it settles near 0.1.
                if(stageControl.item2Flag) {
                    if(transform.localScale.x > 0.1f) {
                        transform.localScale -= new Vector3(0.1f * Time.deltaTime, 0f, 0f);
                        transform.localScale -= new Vector3(0f, 0f, 0.1f * Time.deltaTime);
                    }
                } else if(!stageControl.item3Flag) {
                    transform.localScale += new Vector3(0.05f * Time.deltaTime, 0f, 0f);
                    transform.localScale += new Vector3(0f, 0f, 0.05f * Time.deltaTime);
                }
                if(renderer.material != fire1Material) renderer.material = fire1Material;
            }


            // The center is 2.5 up at scale 1 or more and 2.5 down otherwise, so 0.95 gives (0,
            // -2.5, 0).
            if(transform.localScale.x >= 1.0f) collider.center = new Vector3(0f, 2.5f, 0f);
            else collider.center = new Vector3(0f, -2.5f, 0f);
        }
    }

 	public void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "Water") {
            // At 0.1 or less, water is ignored and no score is added, matching the shrink floor in
            // Update.
            if(transform.localScale.x > 0.1f) {
                if(stageControl.item1Flag) {
                    transform.localScale -= new Vector3(0.3f, 0f, 0f);
                    transform.localScale -= new Vector3(0f, 0f, 0.3f);
                } else {
                    transform.localScale -= new Vector3(0.1f, 0f, 0f);
                    transform.localScale -= new Vector3(0f, 0f, 0.1f);
                }
    			stageControl.Score ++;
                // The scale is checked after the hit, so the sound plays when a hit lands x in the
                // fire2 band, for example 1.05 minus 0.1 gives 0.95.
                if(transform.localScale.x > 0.9f && transform.localScale.x < 1.0f) audio.PlayOneShot(seFire);
            }
        }

		if(collision.gameObject.tag == "Bomb1") {
	        stageControl.Score += 300;
			stageControl.messageStr = "+300";
			control.gameObject.SendMessage("DrawMessage", gameObject);
			Destroy(gameObject);
		}
	}
}
