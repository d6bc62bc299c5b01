/*
 * Floats a GUIText message upward at 0.1 units per second while fading it by 1.5 alpha per second.
 * From full alpha it is invisible after about 0.67 s and is destroyed at 1 s.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class stageMessage : MonoBehaviour
{
    public void Start () {
        Destroy(gameObject, 1.0f);
        StartCoroutine("drawMessage");
    }

    public IEnumerator drawMessage() {
        while(true){
            yield return null;
            var position = transform.position;
            position.y = (transform.position.y + 1f * Time.deltaTime/10);
            transform.position = position;
            var color = guiText.material.color;
            color.a = guiText.material.color.a - Time.deltaTime * 1.5f;
            guiText.material.color = color;
        }
    }
}
