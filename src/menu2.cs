/*
 * Drives a menu screen's UI by forwarding button actions, plane purchases, resets and volume
 * changes to the menu component on the object named Controller. On wake it shows menu 0 and copies
 * the music player's current volume into the slider. Each frame it pushes menuint to the animator,
 * refreshes the money and high-score labels from the controller, and lets the Cancel button return
 * from menu 2 to menu 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu2 : MonoBehaviour { 
    public GameObject[] planeSelction;
    
    public GameObject[] menus;
    public bool confirm;
    public bool cancel;
    public GameObject conf;
    public int menuint;
    public Animator anim;
    public Image[] parks;
    public float musicVolume;
    public Slider musslid;

    void Awake() { 
        GameObject.Find("Controller").gameObject.GetComponent<menu>().changeMenu(0);
        // The music player may not exist in this scene, and in that case the slider keeps its own
        // value.
        if(GameObject.Find("musicplayer")!=null){
            music mas=GameObject.Find("musicplayer").gameObject.GetComponent<music>();
            musslid.value=mas.musicVolume;
        }
        }
 
    void Update(){
        anim.SetInteger("menu", menuint) ;
        if(confirm){
        }
        if(cancel){
        }
        menu c=GameObject.Find("Controller").gameObject.GetComponent<menu>();
        // Both sets of labels are refreshed only while menus[0] is active, and they read money and
        // highScore from the controller every frame.
        if(menus[0].active){
        menus[1].transform.Find("MONEY").gameObject.GetComponent<Text>().text="MONEY: "+c.money;
        menus[1].transform.Find("Highscore").gameObject.GetComponent<Text>().text="HighScore: "+c.highScore;
        //mainMenu
        menus[0].transform.Find("MONEY (1)").gameObject.GetComponent<Text>().text="MONEY: "+c.money;
        menus[0].transform.Find("Highscore (1)").gameObject.GetComponent<Text>().text="HighScore: "+c.highScore;
        }
        if(Input.GetButtonDown("Cancel") && menuint==2){c.changeMenu(0);}
    }
  
    /// <summary>
    /// Maps a button code to a controller call: 0 starts play, 1 and 4 open menus 1 and 2, 2 quits,
    /// and 3 returns to menu 0. Any other code does nothing.
    /// </summary>
    public void action(int act){ 
        menu c=GameObject.Find("Controller").gameObject.GetComponent<menu>();
       
        if(act==0){ //Start
        StartCoroutine(c.PlayRoutine());
        }
        if(act==1){ //Select Plane
    
        c.changeMenu(1);
       

        }
        if(act==2){ //Quit
        c.quit();
        }
        if(act==3){ //Back
        c.changeMenu(0); //mainMenu
        }
        if(act==4){ //SelectPlane
        c.changeMenu(2);  
        }
    }
    
    public void BuyPlane(int type){
          menu c=GameObject.Find("Controller").gameObject.GetComponent<menu>();
        StartCoroutine(c.buyPlane(type));
    }
    
    public void confi(){
        
        confirm=true;
        
    }
    public void cancl(){
        cancel=true;
        
    }
      
    public void reset(int mode){
        menu c=GameObject.Find("Controller").gameObject.GetComponent<menu>();
        c.reset(mode);
        
    }
    
    public void adjustVolume(float musicvolum){
    musicVolume=musicvolum;
     if(GameObject.Find("musicplayer")!=null){
               music mas=GameObject.Find("musicplayer").gameObject.GetComponent<music>();
               mas.musicVolume=musicVolume;
               }
        
    }
    
}
