/*
 * Follows the player's plane with the camera and scrolls four background layers, each at its own
 * rate. Each layer is kept filled with randomly chosen, randomly flipped tiles in a window of grid
 * columns around the camera, and tiles that fall behind are destroyed. The plane's x position
 * becomes a distance score. Once the plane dies, the code pays distance/3 coins, raises the high
 * score if needed and saves through the persistent Controller's menu component. The retry panel
 * then offers an ad-backed doubling of the payout, a restart and a quit, the last two played
 * behind an animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class ParallaxCamera : MonoBehaviour
{
    public Transform plane;
    /// <summary>
    /// Camera x from before this frame's move; its difference from the new x drives every layer's
    /// shift.
    /// </summary>
    public float LastX;
    public Transform FarBackground;
    public Transform NearBackground;
    public Transform FarCloudLayer;
    public Transform NearCloudLayer;
    /// <summary>
    /// Divisors of the camera's per-frame x travel for the far background, far cloud, near cloud
    /// and near background layers; a larger value moves its layer less.
    /// </summary>
    public float zlevel;
    public float zlevelc;
    public float zlevelc2;
    public float zlevelb2;
    /// <summary>
    /// Score in zone units, rebuilt each frame from the plane's x.
    /// </summary>
    public int distance;
    public mapper ZoneMapper;
    public Text TDist;
    public Color FarCloudColor;
    public Color NearCloudColor;
    public Color NearBackgroundColor;
    public GameObject[] Backgrounds1;
    public GameObject[] CloudPrefabs;
    /// <summary>
    /// Live tiles per layer: activeBgs1 far background, activeBgs2 near background, activeCgs1 far
    /// clouds, activeCgs2 near clouds.
    /// </summary>
    public List<BackgroundSlot> activeBgs1;
    public List<BackgroundSlot> activeBgs2;
    public List<BackgroundSlot> activeCgs1;
    public List<BackgroundSlot> activeCgs2;
    /// <summary>
    /// Width of one grid column for background tiles; cSize plays the same role for cloud tiles.
    /// </summary>
    public float bgSize;
    public float cSize;
    public int atzone;
    public int CurrentCloud;
    
    public GameObject retry;
    public Text Score;
    public Text HighScore;
    public Text Money;
    /// <summary>
    /// Total seconds the earnings count-up takes, split evenly over its steps.
    /// </summary>
    public float CountSpeed;
    // Start is called before the first frame update
    public Text totMoney;
    public Animator anim;
    /// <summary>
    /// Spawns the plane chosen in the persistent Controller's menu at the origin, so a Controller
    /// object carrying menu must already exist.
    /// </summary>
    void Start()
    {
        notouch.SetActive(false);
        plane = Instantiate(GameObject.Find("Controller").gameObject.GetComponent<menu>().planePrefabs[
            GameObject.Find("Controller").gameObject.GetComponent<menu>().SelectedPlane]
        ,new Vector2(0,0),Quaternion.Euler(0,0,0)).transform;

        IsRetryShown = false;
    }
    /// <summary>
    /// Set once the death payout has run, so Update pays and saves only once.
    /// </summary>
    public bool IsRetryShown;
    /// <summary>
    /// Button for doubling the earnings; hidden when offline and after one use.
    /// </summary>
    public GameObject dobleE;
    /// <summary>
    /// Overlay that blocks touches while an ad is pending or playing.
    /// </summary>
    public GameObject notouch;
    /// <summary>
    /// Handle of the running count-up so DoubleCoinRoutine can stop it.
    /// </summary>
    Coroutine moncountRoutine;
    // Update is called once per frame
    void Update()
    {
        

        if(plane.GetComponent<player>().isDead && !IsRetryShown){
            if(Application.internetReachability != NetworkReachability.NotReachable){
            dobleE.SetActive(true);
            // Random.Range with int bounds excludes the upper one, so 1 of the 9 values 1..9
            // starts an ad.
            int chan = Random.Range(1,10);
            if(chan == 1){
                StartCoroutine(showad());
            }
            }
            else{
                dobleE.SetActive(false);
            }
            retry.SetActive(true);
            // Integer division: distance 25 pays 8 coins, and any distance under 3 pays none.
            int coins = distance/3;
            int hScore = GameObject.Find("Controller").gameObject.GetComponent<menu>().highScore;
            if(distance > hScore){
                GameObject.Find("Controller").gameObject.GetComponent<menu>().highScore = distance;
            }
            GameObject.Find("Controller").gameObject.GetComponent<menu>().money += coins;
            // Money and high score are saved before the labels are filled, so the totals shown are
            // the stored ones.
            GameObject.Find("Controller").gameObject.GetComponent<menu>().save();
            HighScore.text =  "HIGH SCORE:" + GameObject.Find("Controller").gameObject.GetComponent<menu>().highScore; 
            Score.text =   "SCORE:" + distance; 
            totMoney.text =   "TOTAL MONEY: " + GameObject.Find("Controller").gameObject.GetComponent<menu>().money ; 
            
            moncountRoutine = StartCoroutine(moncount(coins));
            IsRetryShown = true;
        }
        else{
            // While alive the panel stays hidden; after the payout it is left showing.
            if(!IsRetryShown){
            retry.SetActive(false);}
        }
        // Read before the camera moves, so the difference taken below is exactly this frame's
        // travel.
        LastX = transform.position.x;
        // Plane at x 250 with zoneSize 10 gives 25; Mathf.Round sends halves to the even
        // neighbour.
        distance = (int) Mathf.Round(plane.transform.position.x/ZoneMapper.zoneSize);
        TDist.text = distance +  "miles"; 
        // The camera sits 2 units ahead of the plane, keeping its own y and a z of -10.
        transform.position = new Vector3(plane.position.x + 2,transform.position.y,-10);
        // Each layer moves by the camera's travel divided by its factor, opposite to the camera
        // for a positive factor: 1 unit of travel with zlevel 4 shifts the far background by
        // -0.25.
        FarBackground.transform.Translate(Vector2.right*(LastX -transform.position.x)/zlevel);
        NearBackground.transform.Translate(Vector2.right*(LastX -transform.position.x)/zlevelb2);
        FarCloudLayer.transform.Translate(Vector2.right*(LastX -transform.position.x)/zlevelc);
        NearCloudLayer.transform.Translate(Vector2.right*(LastX -transform.position.x)/zlevelc2);

        // Column under the camera: x 95 with bgSize 20 is 4.75, rounded to column 5.
        atzone = (int)Mathf.Round(transform.position.x/bgSize);
        CurrentCloud = (int) Mathf.Round(transform.position.x/cSize);
        // Makes sure columns atzone-1 to atzone+1 hold a tile on both background layers.
        for (var i = atzone - 1; i < atzone + 2; i++)
        {
            bool farFilled = false;
            for (int i1 = 0; i1 < activeBgs1.Count; i1++)
            {
                // Columns are re-read from each tile's world x every frame, because the parent
                // layer keeps shifting and tiles drift into other columns.
                activeBgs1[i1].ColumnIndex = (int) Mathf.Round(activeBgs1[i1].Instance.transform.position.x/bgSize);
                if(i == activeBgs1[i1].ColumnIndex){
                    farFilled = true;
                }
                
            }
            if(farFilled ==false){
                activeBgs1.Add(new BackgroundSlot());
                int n = activeBgs1.Count -1;
                activeBgs1[n].ColumnIndex = i;
                int pick = Random.Range(0,Backgrounds1.Length);
                
                // Spawned at the column's world x as a child of the layer, then snapped in the
                // layer's local space to a multiple of bgSize so tiles on one layer sit edge to
                // edge. With bgSize 20 and the layer at x -7, world 40 becomes local 47, snaps to
                // 40 and lands at world 33, which is still column 2.
                activeBgs1[n].Instance = Instantiate(Backgrounds1[pick],
                new Vector2(i*bgSize,0),
                Quaternion.Euler(0,0,0),FarBackground);
                activeBgs1[n].Instance.transform.position = new Vector2(i* bgSize, 0);
                activeBgs1[n].Instance.transform.localPosition =
                 new Vector2((int) Mathf.Round(activeBgs1[n].Instance.transform.localPosition.x/bgSize) * bgSize ,0);
                // Either mirroring is picked with equal chance.
                int flp = Random.Range(0,2);
                if(flp == 0){
                    activeBgs1[n].Instance.GetComponent<SpriteRenderer>().flipX = false;
                }
                else{
                    activeBgs1[n].Instance.GetComponent<SpriteRenderer>().flipX = true;
                }
            }
            //BG 2
            bool nearFilled = false;
            for (int i1 = 0; i1 < activeBgs2.Count; i1++)
            {
                activeBgs2[i1].ColumnIndex = (int) Mathf.Round(activeBgs2[i1].Instance.transform.position.x/bgSize);
                if(i == activeBgs2[i1].ColumnIndex){
                    nearFilled = true;
                }
                
            }
            if(!nearFilled){
                activeBgs2.Add(new BackgroundSlot());
                int n = activeBgs2.Count-1;
                activeBgs2[n].ColumnIndex = i;
                // The near layer draws from the same prefab set as the far layer, one unit up in
                // local y, at sorting order -51 and tinted NearBackgroundColor; far tiles keep
                // their prefab colour.
                int pick = Random.Range(0,Backgrounds1.Length);
                
                activeBgs2[n].Instance = Instantiate(Backgrounds1[pick],
                new Vector2(i*bgSize,1),
                Quaternion.Euler(0,0,0),NearBackground);
                activeBgs2[n].Instance.transform.position = new Vector2(i* bgSize, 0);
                activeBgs2[n].Instance.transform.localPosition =
                 new Vector2((int) Mathf.Round(activeBgs2[n].Instance.transform.localPosition.x/bgSize) * bgSize ,1);
                 activeBgs2[n].Instance.GetComponent<SpriteRenderer>().sortingOrder = -51;
                activeBgs2[n].Instance.GetComponent<SpriteRenderer>().color = NearBackgroundColor;
                int flp = Random.Range(0,2);
                if(flp == 0){
                    activeBgs2[n].Instance.GetComponent<SpriteRenderer>().flipX = false;
                }
                else{
                    activeBgs2[n].Instance.GetComponent<SpriteRenderer>().flipX = true;
                }
            }
        }
        // Deletes tiles whose column, as refreshed above, is atzone-4 to atzone-2, leaving
        // atzone-1 as the leftmost kept column.
        for (int i = atzone - 4; i < atzone - 1; i++)
        {
            for (int i1 = 0; i1 < activeBgs1.Count; i1++)
            {
                if(i == activeBgs1[i1].ColumnIndex){
                    Destroy(activeBgs1[i1].Instance);
                    activeBgs1.Remove(activeBgs1[i1]);
                }
                
            }
            for (int i1 = 0; i1 < activeBgs2.Count; i1++)
            {
                if(i == activeBgs2[i1].ColumnIndex){
                    Destroy(activeBgs2[i1].Instance);
                    activeBgs2.Remove(activeBgs2[i1]);
                }
                
            }
        }
        // BACKGROUND COLORS
        for (var i = CurrentCloud - 1; i < CurrentCloud + 4; i++)
        {
            bool farFilled = false;
            for (int i1 = 0; i1 < activeCgs1.Count; i1++)
            {
                activeCgs1[i1].ColumnIndex = (int) Mathf.Round(activeCgs1[i1].Instance.transform.position.x/cSize);
                if(i == activeCgs1[i1].ColumnIndex){
                    farFilled = true;
                }
                
            }
            if(farFilled ==false){
                activeCgs1.Add(new BackgroundSlot());
                int n = activeCgs1.Count -1;
                activeCgs1[n].ColumnIndex = i;
                int pick = Random.Range(0,CloudPrefabs.Length);
                
                activeCgs1[n].Instance = Instantiate(CloudPrefabs[pick],
                new Vector2(i*cSize,0),
                Quaternion.Euler(0,0,0),FarCloudLayer);
                activeCgs1[n].Instance.transform.position = new Vector2(i* cSize, 0);
                activeCgs1[n].Instance.transform.localPosition =
                 new Vector2((int) Mathf.Round(activeCgs1[n].Instance.transform.localPosition.x/cSize) * cSize ,0);
                 // Far clouds are tinted FarCloudColor and keep the prefab sorting order; near
                 // clouds get NearCloudColor and order -101.
                 activeCgs1[n].Instance.GetComponent<SpriteRenderer>().color = FarCloudColor;
                int flp = Random.Range(0,2);
                if(flp == 0){
                    activeCgs1[n].Instance.GetComponent<SpriteRenderer>().flipX = false;
                }
                else{
                    activeCgs1[n].Instance.GetComponent<SpriteRenderer>().flipX = true;
                }
            }
            //BG 2
            bool nearFilled = false;
            for (int i1 = 0; i1 < activeCgs2.Count; i1++)
            {
                activeCgs2[i1].ColumnIndex = (int) Mathf.Round(activeCgs2[i1].Instance.transform.position.x/cSize);
                if(i == activeCgs2[i1].ColumnIndex){
                    nearFilled = true;
                }
                 
            }
            if(!nearFilled){
                activeCgs2.Add(new BackgroundSlot());
                int n = activeCgs2.Count-1;
                activeCgs2[n].ColumnIndex = i;
                int pick = Random.Range(0,CloudPrefabs.Length);
                
                activeCgs2[n].Instance = Instantiate(CloudPrefabs[pick],
                new Vector2(i*cSize,0),
                Quaternion.Euler(0,0,0),NearCloudLayer);
                activeCgs2[n].Instance.transform.position = new Vector2(i* cSize, 0);
                activeCgs2[n].Instance.transform.localPosition =
                 new Vector2((int) Mathf.Round(activeCgs2[n].Instance.transform.localPosition.x/cSize) * cSize ,0);
                activeCgs2[n].Instance.GetComponent<SpriteRenderer>().color = NearCloudColor;
                activeCgs2[n].Instance.GetComponent<SpriteRenderer>().sortingOrder = -101;

                int flp = Random.Range(0,2);
                if(flp == 0){
                    activeCgs2[n].Instance.GetComponent<SpriteRenderer>().flipX = false;
                }
                else{
                    activeCgs2[n].Instance.GetComponent<SpriteRenderer>().flipX = true;
                }

            }
        }
        // Deletes cloud tiles in columns CurrentCloud-4 and CurrentCloud-3.
        for (int i = CurrentCloud - 4; i < CurrentCloud -2; i++)
        {
            for (int i1 = 0; i1 < activeCgs1.Count; i1++)
            {
                if(i == activeCgs1[i1].ColumnIndex){
                    Destroy(activeCgs1[i1].Instance);
                    activeCgs1.Remove(activeCgs1[i1]);
                    
                }
                
            }
            for (int i1 = 0; i1 < activeCgs2.Count; i1++)
            {
                if(i == activeCgs2[i1].ColumnIndex){
                    Destroy(activeCgs2[i1].Instance);
                    activeCgs2.Remove(activeCgs2[i1]);
                }
                
            }
        }
        
    }
    /// <summary>
    /// Plays the "again" transition, then after 0.31 s starts the Controller's PlayRoutine to
    /// reload the game scene; that coroutine runs on this component, not on the Controller.
    /// </summary>
    public void restart(){
        StartCoroutine(RestartRoutine());
    }
     public IEnumerator RestartRoutine(){
         anim.SetTrigger("again");
         yield return new WaitForSeconds(.31f);
        StartCoroutine(GameObject.Find("Controller").gameObject.GetComponent<menu>().PlayRoutine());
    }
  public void Quit(){
         StartCoroutine(QuitRoutine());
    }
     /// <summary>
     /// Same transition, then loads the Menu scene.
     /// </summary>
     public IEnumerator QuitRoutine(){
         anim.SetTrigger("again");
         yield return new WaitForSeconds(.31f);
         Application.LoadLevel("Menu");
    }
    /// <summary>
    /// The button is hidden first so it works once; a tap while offline only hides it.
    /// </summary>
    public void doubleCoin(){
        dobleE.SetActive(false);
        if(Application.internetReachability != NetworkReachability.NotReachable){
        StartCoroutine(DoubleCoinRoutine());}
    }
    /// <summary>
    /// Adds the base earnings once more, so with the amount already paid in Update the total is
    /// twice distance/3; a count-up still running is stopped so it cannot overwrite that total.
    /// </summary>
    public IEnumerator DoubleCoinRoutine(){
        Advertisement.Show();
        // The ad is started without waiting for it to end; the payout follows 0.1 s later.
        yield return new WaitForSeconds(.1f);  
        StopCoroutine(moncountRoutine);
        // With distance 25 this shows earnings 16 and a total of the saved money plus 8, matching
        // what is then stored.
        Money.text =   "EARNINGS: " + (distance/3 * 2 ); 
            totMoney.text =   "TOTAL MONEY: " + (GameObject.Find("Controller").gameObject.GetComponent<menu>().money + (distance/3) ); 
            GameObject.Find("Controller").gameObject.GetComponent<menu>().money += (distance/3);
            GameObject.Find("Controller").gameObject.GetComponent<menu>().save();

    }
    /// <summary>
    /// Counts the earnings label up in steps of CountSpeed/amount seconds: amount 5 with CountSpeed
    /// 2 shows 0, 1, 2, 3, 4 at 0.4 s intervals and then 5, taking 2 s in all.
    /// </summary>
    public IEnumerator moncount(int amount){
        
        Money.text =   "EARNINGS: 0" ;   
        yield return new WaitForSeconds(CountSpeed/amount);
        for (int i = 1; i < amount; i++)
        {
            Money.text =   "EARNINGS: " + i ;   
            yield return new WaitForSeconds(CountSpeed/amount);    
        }
        Money.text = "EARNINGS: "+(amount);
    }


    /// <summary>
    /// Blocks touches with notouch for 2 s before the ad and for as long as Advertisement.isShowing
    /// reports true, checked every 0.1 s.
    /// </summary>
    public IEnumerator showad(){
        notouch.SetActive(true);
        yield return new WaitForSeconds(2);
        Advertisement.Show();
        while(Advertisement.isShowing){yield return new WaitForSeconds(.1f);}
        notouch.SetActive(false);
    }
}
