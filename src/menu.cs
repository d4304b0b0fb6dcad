/*
 * Holds the player's save data: money, high score, the selected plane with the two previous
 * selections, and which planes are owned. All of it is stored in PlayerPrefs. One instance
 * survives scene loads, and later copies destroy themselves. It drives the menu2 component on the
 * scene's Canvas by mirroring menuint to it each frame, filling the three plane previews and the
 * plane list, and running a purchase dialog as a coroutine that polls menu2's confirm and cancel
 * flags. The in-game camera reads the selected plane, the high score and money from here.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class menu : MonoBehaviour
{
    /// <summary>
    /// Index into planePrefabs and planesprites; lastP and seclastP hold the two previous
    /// selections, with -1 meaning none.
    /// </summary>
    public int SelectedPlane;
    public int lastP;
    public int seclastP;
    public int money;
    public int highScore;
    public GameObject[] planePrefabs;
    public TextAsset asset;
    public bool instan;
    public Sprite locksprite,nothingsprite;
    public StreamWriter writer;
    public string FileName;
    /// <summary>
    /// Local copies of menu2's dialog flags, refreshed each frame while the purchase dialog waits.
    /// </summary>
    public bool confirm;
    public bool cancel;
    /// <summary>
    /// Ownership flag per plane index.
    /// </summary>
    public bool[] plans;
    /// <summary>
    /// Screen state mirrored to menu2: 0 during the play transition, 1 after changeMenu(0) or the
    /// scene load, 2 after changeMenu(1), 3 after changeMenu(2) or before a purchase ad.
    /// </summary>
    public int menuint;
    
    /// <summary>
    /// Raised for 0.1 s by each buyPlane call; a dialog loop still waiting from an earlier call
    /// sees it and ends as a cancel.
    /// </summary>
    public bool IsPurchasing;
    public Sprite[] planesprites;
    void Start()
    {   
        // A missing key means first run: the inspector values are written out once, so the load
        // below reads them.
        if(PlayerPrefs.GetInt("FIRSTTIMEOPENING",1) == 1){
            Debug.Log("First Time Opening");
            PlayerPrefs.SetInt("FIRSTTIMEOPENING",0);
            save();
        }
         // If this is the only object tagged control it persists across scenes; a copy that
         // arrives with a reloaded scene destroys itself. Destroy takes effect later in the frame,
         // so load still runs on that copy.
         GameObject[] gs = GameObject.FindGameObjectsWithTag("control");
        if(gs.Length == 1){
            DontDestroyOnLoad(this.gameObject);
        }
        else{
            Destroy(this.gameObject);
        }
        load();
    }

    // Update is called once per frame
    void Update()
    {
          if(GameObject.Find("Canvas").gameObject.GetComponent<menu2>() != null){
         GameObject.Find("Canvas").gameObject.GetComponent<menu2>().menuint = menuint;   
          }
    }
    /// <summary>
    /// Holds menuint at 0 for 0.3 s, then sets it to 1 and loads the game scene.
    /// </summary>
    public IEnumerator PlayRoutine(){
        menuint = 0;
        yield return new WaitForSeconds(.3f);
        menuint = 1;
        Application.LoadLevel("SampleScene");
        instan = true;
    }
    public void quit(){
        
        Application.Quit();
    }
    /// <summary>
    /// Activates menus[menutochange] without hiding the others, then fills its contents; only 0, 1
    /// and 2 are handled.
    /// </summary>
    public void changeMenu(int menutochange){
        
        menu2 mo =  GameObject.Find("Canvas").gameObject.GetComponent<menu2>();
        mo.menus[menutochange].SetActive(true);
        // Main menu previews show the selected, last and second-last plane sprites at native size,
        // or nothingsprite for -1.
        if(menutochange == 0){
            menuint = 1;
            if(SelectedPlane != -1){
            mo.parks[0].sprite = planesprites[SelectedPlane];
            mo.parks[0].SetNativeSize();}
            else{
                 mo.parks[0].sprite = nothingsprite;
             }
            if(lastP != -1){
            mo.parks[1].sprite = planesprites[lastP];
            mo.parks[1].SetNativeSize();}
            else{
                mo.parks[1].sprite = nothingsprite;
            }
            if(seclastP != -1){
            mo.parks[2].sprite = planesprites[seclastP];
            mo.parks[2].SetNativeSize();}
            else{
                mo.parks[2].sprite = nothingsprite;
            }
            Debug.Log("yyy");
        }
        if(menutochange == 1){
            menuint = 2;
            // Tick: green check for the selected plane, orange check for other owned planes, red
            // cross for unowned ones.
            for (int i = 0; i < mo.planeSelction.Length; i++)
            {
                if(i == SelectedPlane){
                    mo.planeSelction[i].transform.Find("Tick").GetComponent<Image>().color = new Color32(112,255,0,255);
                    mo.planeSelction[i].transform.Find("Tick").Find("Text").GetComponent<Text>().text = "✔";
                }
                else if(plans[i]){
                    mo.planeSelction[i].transform.Find("Tick").GetComponent<Image>().color = new Color32(225,125,0,255);
                    mo.planeSelction[i].transform.Find("Tick").Find("Text").GetComponent<Text>().text = "✔";
                }
                else{
                    mo.planeSelction[i].transform.Find("Tick").GetComponent<Image>().color = new Color32(225,9,0,255);
                    mo.planeSelction[i].transform.Find("Tick").Find("Text").GetComponent<Text>().text = "✖";
                }
                // A plane unlocks once highScore reaches its unlo value; locked entries show the
                // lock sprite and that threshold in white.
                if(highScore >= planePrefabs[i].GetComponent<player>().unlo){
                    mo.planeSelction[i].transform.Find("lock").GetComponent<Image>().sprite = nothingsprite;
                    if(plans[i]){
                        mo.planeSelction[i].transform.Find("lock").Find("Text").GetComponent<Text>().text = string.Empty;
                    }
                    else{
                        // Price shows orange whenever the money covers the cost, as buying needs.
                        if(money >= planePrefabs[i].GetComponent<player>().cost){
                            mo.planeSelction[i].transform.Find("lock").Find("Text").GetComponent<Text>().text = "$" + planePrefabs[i].GetComponent<player>().cost;
                            mo.planeSelction[i].transform.Find("lock").Find("Text").GetComponent<Text>().color = new Color32(225,125,0,255);}
                        else{
                        mo.planeSelction[i].transform.Find("lock").Find("Text").GetComponent<Text>().text = "$" + planePrefabs[i].GetComponent<player>().cost;
                        mo.planeSelction[i].transform.Find("lock").Find("Text").GetComponent<Text>().color = new Color32(225,9,0,255);
                        }
                    }
                }
                else{
                    mo.planeSelction[i].transform.Find("lock").GetComponent<Image>().sprite = locksprite;
                    mo.planeSelction[i].transform.Find("lock").Find("Text").GetComponent<Text>().text = string.Empty + planePrefabs[i].GetComponent<player>().unlo;
                    mo.planeSelction[i].transform.Find("lock").Find("Text").GetComponent<Text>().color = new Color32(225,255,255,255);
                }
            }
        }
        if(menutochange == 2){
            menuint = 3;
            
        }
    }
    /// <summary>
    /// Does nothing for a locked plane or for an unowned plane the money can't cover. An owned
    /// plane is simply selected, while an unowned affordable one first goes through the
    /// confirmation dialog.
    /// </summary>
    public IEnumerator buyPlane(int type){
        // Tapping plane B while plane A's dialog waits sets this flag, so A's loop exits with
        // neither flag set and takes the cancel branch.
        IsPurchasing = true;
        yield return new WaitForSeconds(.1f);
        IsPurchasing = false;
        if(highScore >= planePrefabs[type].GetComponent<player>().unlo){
            if(!plans[type]){
                if(money >= planePrefabs[type].GetComponent<player>().cost){
                    GameObject conf = GameObject.Find("Canvas").GetComponent<menu2>().conf;
                    conf.transform.Find("AreYouSure").transform.Find("Text").GetComponent<Text>().text 
                     = "Are you sure you would like to purchase " + planePrefabs[type].GetComponent<player>().PlayerName + " for " + planePrefabs[type].GetComponent<player>().cost ;
                    confirm = false;
                    cancel = false;
                    
                    // menu2's flags are cleared before the dialog opens so an earlier answer isn't
                    // read again.
                    GameObject.Find("Canvas").gameObject.GetComponent<menu2>().confirm = false;
                    GameObject.Find("Canvas").gameObject.GetComponent<menu2>().cancel = false;
                    conf.SetActive(true);
                    yield return new WaitForSeconds(.05f);
                    while(!confirm && !cancel && !IsPurchasing){
                        confirm = GameObject.Find("Canvas").gameObject.GetComponent<menu2>().confirm;
                        cancel = GameObject.Find("Canvas").gameObject.GetComponent<menu2>().cancel;
                        yield return null;

                    }
                    if(confirm){
                        // When online, an ad plays first and the purchase completes after it ends;
                        // offline it completes at once.
                        if(Application.internetReachability != NetworkReachability.NotReachable){
                        menuint = 3;
                        Advertisement.Show();
                        while(Advertisement.isShowing){yield return null;}
                        conf.SetActive(false);
                        yield return new WaitForSeconds(.1f);
                        }
                        conf.SetActive(false);
                        plans[type] = true;
                        money -= planePrefabs[type].GetComponent<player>().cost;
                        changeMenu(1);
                    // Shifts the selection history: with selected 2, last 0 and second -1,
                    // choosing 3 gives 3, 2, 0. Choosing the current plane again leaves the
                    // history as it is.
                    if(SelectedPlane != type){

                        seclastP = lastP;
                        lastP = SelectedPlane;
                        SelectedPlane = type;
                    }
                        save();
                        changeMenu(1);
                    }     
                    else{
                        conf.SetActive(false);
                        changeMenu(1);
                    }
                }


            }
            else{

                if(SelectedPlane != type){
                    seclastP = lastP;
                    lastP = SelectedPlane;
                    SelectedPlane = type;
                }
                    save();
                    changeMenu(1);
            }
        }

    }
    /// <summary>
    /// mode 0 gives 1000 money and high score, any other value zero; plane 0 always stays owned and
    /// selected.
    /// </summary>
    public void reset(int mode){
        if(mode ==0){
        money = 1000;highScore = 1000;
        SelectedPlane = 0;}
        else{
        money = 0;highScore = 0;
        SelectedPlane = 0;}
        // -1 marks an empty history slot, which the previews show as nothingsprite.
        lastP = -1; seclastP = -1;
        for (int i = 0; i < plans.Length; i++)
        {
            if(i == 0){plans[i] = true;   }
            else{ plans[i] = false;}
        }
        save();
        changeMenu(0);
    }

    /// <summary>
    /// Owned planes are stored as 0 and unowned ones as 1, under keys "plane" followed by the
    /// index.
    /// </summary>
    public void save(){
        Debug.Log("Saved");
        PlayerPrefs.SetInt("HighScore",highScore);
        PlayerPrefs.SetInt("Money",money);
        PlayerPrefs.SetInt("SelPlane",SelectedPlane);
        PlayerPrefs.SetInt("lastPlane",lastP);
        PlayerPrefs.SetInt("secondLastPlane",seclastP);
        for (int i = 0; i < plans.Length; i++)
        {
            if(plans[i]){PlayerPrefs.SetInt("plane" + i,0);}
            else{ PlayerPrefs.SetInt("plane" + i,1);}
        }
        
    }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so scores load as 0 and a plane without a
    /// key loads as owned; the first-run save in Start writes every key beforehand.
    /// </summary>
    public void load(){
        highScore =PlayerPrefs.GetInt("HighScore");
        money=PlayerPrefs.GetInt("Money");
        SelectedPlane = PlayerPrefs.GetInt("SelPlane");
        lastP =PlayerPrefs.GetInt("lastPlane");
        seclastP =PlayerPrefs.GetInt("secondLastPlane");
        for (int i = 0; i < plans.Length; i++)
        {
            if(PlayerPrefs.GetInt("plane" + i) == 0){
                plans[i] = true;
            }
            else{plans[i] = false;}
        }
        // Redraws the three previews the way changeMenu(0) does, without touching menuint or the
        // menus; a Canvas with menu2 must be present.
        menu2 mo =  GameObject.Find("Canvas").gameObject.GetComponent<menu2>();
        if(SelectedPlane != -1){
            mo.parks[0].sprite = planesprites[SelectedPlane];
            mo.parks[0].SetNativeSize();}
            else{
                 mo.parks[0].sprite = nothingsprite;
             }
            if(lastP != -1){
            mo.parks[1].sprite = planesprites[lastP];
            mo.parks[1].SetNativeSize();}
            else{
                mo.parks[1].sprite = nothingsprite;
            }
            if(seclastP != -1){
            mo.parks[2].sprite = planesprites[seclastP];
            mo.parks[2].SetNativeSize();}
            else{
                mo.parks[2].sprite = nothingsprite;
            }
            Debug.Log("yyy");
    }


}
