/*
 * Watches the player car's contacts for one end-of-run event: entering a trigger tagged finish
 * completes the level, and hitting an object tagged obstacle fails it. The static isgameOver and
 * isgameComplete flags, cleared in Start, let only the first such event count. Each result panel
 * appears after a one second Invoke delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Obstacles : MonoBehaviour
{
    public GameObject Sun;
    Material materialOriginal;
    public Material materialToAssign;
    Texture texture;
    public GameObject Scripts;
    static public bool isgameOver;
    static public bool isgameComplete;
    public List<GameObject> RigidHurdle;
    Material mat;
    GameObject objCol;

    void Start ()
    {
        print (PlayerPrefs.GetInt ("levels"));
        isgameOver = false;
        isgameComplete = false;
    }

    void Update ()
    {
    }

    void OnTriggerEnter (Collider col)
    {
        if (col.gameObject.tag == "finish" && !isgameOver && !isgameComplete) {
            isgameComplete = true;
            print ("Complete");
            Invoke ("levelComplete",1f);
        }
    }

    void OnCollisionEnter (Collision col)
    {
        if (col.gameObject.tag == "obstacle" && !isgameComplete && !isgameOver) {
            isgameOver = true;
            Invoke ("levelFail",1f);
            // Saved before ChangeMat starts so the flashing can put the obstacle's own material
            // back.
            materialOriginal = col.gameObject.GetComponent<Renderer> ().material;
            StartCoroutine (ChangeMat (col));
            if (gameObject.layer == 2) {
                // Only when this object is on layer 2 does the hit obstacle get a Rigidbody of
                // mass 10, letting physics move it.
                col.gameObject.AddComponent<Rigidbody> ();
                col.gameObject.GetComponent<Rigidbody> ().mass = 10;
            }
            try {
                col.gameObject.GetComponent<Animator> ().enabled = false;
                try {
                    // Reached only if the first Animator lookup did not throw.
                    col.gameObject.GetComponentInParent<Animator> ().enabled = false;
                } catch (MissingComponentException) {
                }
            } catch (MissingComponentException) {

            }
        }
    }

    void levelFail ()
    {
        AdsManager.Instance.ShowSmartBannerAtTop ();
        Scripts.GetComponent<GameDesign> ().HUD.SetActive (false);
        Scripts.GetComponent<GameDesign> ().GameFailPanel.SetActive (true);
        AdsManager.Instance.ShowHeyzappadd ();

    }

    void levelComplete ()
    {
        AdsManager.Instance.ShowSmartBannerAtTop ();
        Scripts.GetComponent<GameDesign> ().HUD.SetActive (false);
        Scripts.GetComponent<GameDesign> ().GameCompletePanel.SetActive (true);
        GetComponent<RCCCarControllerV2> ().MissionFail ();
        // Saved progress at most Level is replaced by Level: saved 2 and Level 4 gives 2 < 5, so 4
        // is stored; replaying an older level leaves progress unchanged.
        if (PlayerPrefs.GetInt ("levels") < MenuUserInterface.Level+1) {
            PlayerPrefs.SetInt ("levels", MenuUserInterface.Level);
        }

        AdsManager.Instance.ShowHeyzappadd ();

    }

    IEnumerator ChangeMat (Collision col)
    {
        // Swaps materials every 0.25 s, one blink per half second, for as long as the coroutine
        // runs.
        while (true) {
            yield return new WaitForSeconds (0.25f);
            col.gameObject.GetComponent<Renderer> ().material = materialToAssign;
            yield return new WaitForSeconds (0.25f);
            col.gameObject.GetComponent<Renderer> ().material = materialOriginal;

        }


    }


}
