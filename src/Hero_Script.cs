/*
 * Drives the hero screen: it spawns the current monster, shows its power icons and account
 * statistics, and animates the experience bar from the snapshot taken before a game to the
 * monster's present level and experience. EnabledAnimation is the entry point; it pulls the
 * current and old MonsterData from Data_Script and either starts the bar animation or draws the
 * current values directly. Update then advances the bar each frame, levelling up, playing sounds
 * and pausing for an evolution scene when a stage boundary is crossed. BackButton tears the screen
 * down and broadcasts the messages that return control to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnifiedIO;

public class Hero_Script : MonoBehaviour {

    public GameObject Main;
    public GameObject ParticleExpEffect;
    public GameObject PointMonster, PointEgg;
    public GameObject Evolution1Egg,Evolution2Egg,Evolution3Egg;
    public GameObject Evolution1ab, Evolution1bc;
    public GameObject Evolution2ab, Evolution2bc;
    public GameObject Evolution3ab, Evolution3bc;
    

    private GameObject DataObject, Monster;
    private Data_Script Data;
    private GameObject Evolution;
    /// <summary>
    /// monster is the current data and oldMonster the snapshot from before the last game; both are
    /// set in EnabledAnimation and read by EnabledPower and GenerateEvolution.
    /// </summary>
    private MonsterData monster = null, oldMonster = null;
    private Slider sliderBar;
    public AudioClip SfxPowerUpunlocked, SfxLvlUp, SfxMonsterEvolution;
    /// <summary>
    /// An evolution turns animationBar off and animationMonster on; pressing Fire1 or Jump switches
    /// them back.
    /// </summary>
    private bool animationBar = false, animationMonster = false;
    /// <summary>
    /// Experience points added to the bar per second of animation.
    /// </summary>
    private int speedBar = 100;
    /// <summary>
    /// exp1 and lvl1 start from the old snapshot, exp2 and lvl2 are the target; lvl1 is advanced as
    /// the bar passes each level.
    /// </summary>
    private int exp1, exp2, lvl1, lvl2;
    /// <summary>
    /// Kept as a float so small per-frame increments accumulate.
    /// </summary>
    private float actualExp;

    // Use this for initialization
    void Start () {
        FindData();
        sliderBar = this.transform.FindChild("Slider").GetComponent<Slider>();
    }
    
    // Update is called once per frame
    void Update () {
       
        if (animationBar) 
        {
    
            // Target level reached: fill toward exp2, then clamp to it, stop animating and clear
            // the snapshot both here and in Data_Script.
            if (lvl1 == lvl2)
            {   
                if (actualExp < exp2)
                {

                    actualExp += Time.deltaTime * speedBar;
                    sliderBar.value = actualExp;
                    
                }
                else
                {
                    actualExp = exp2;
                    sliderBar.value = exp2;
                
                    animationBar = false;
                    oldMonster = null;
                    Data.SetOldMonster(null);
                    
                }
            }
            else 
            {
                actualExp += Time.deltaTime * speedBar;
                // Each level needs 1000 + 200 * level points; at level 2 the threshold is 1400, so
                // a bar at 1450 carries 50 into level 3.
                if (actualExp >= (1000 + (200 * lvl1)))
                {
                    SfxPlayer.Play(SfxLvlUp);
                    actualExp = actualExp - (1000 + (200 * lvl1));
                    lvl1 += 1;

                    sliderBar.maxValue = (1000 + (200 * lvl1));

                    // Levels 1, 5 and 12 are where GenerateMonster moves to stages 1, 2 and 3, so
                    // the old form is destroyed and the next one spawned while the evolution
                    // object plays; its sound is delayed 1.5 seconds.
                    if (lvl1 == 1 || lvl1 == 5 || lvl1 == 12)
                    {
                        //SCENA Evoluzione
                        Invoke("PlaySoundEvolution",1.5f);

                        animationBar = false;
                        animationMonster = true;
                        Evolution =  GenerateEvolution();

                        Destroy(Monster.gameObject);
                        Monster = GenerateMonster(lvl1);

                    }
                    else if (lvl1 == 3 || lvl1 == 8 || lvl1 == 16){
                        SfxPlayer.Play(SfxPowerUpunlocked);
                    }

                }
                else
                {
                    sliderBar.value = actualExp;
                }
            }

            // Labels are refreshed on every animated frame with the current level, the integer
            // experience and the current threshold.
            this.transform.FindChild("TextBarlvl").GetComponent<Text>().text = lvl1.ToString();
            this.transform.FindChild("TextExp2").GetComponent<Text>().text = ((int)actualExp).ToString() + "/" + (1000 + (200 * lvl1));

            EnabledPower(lvl1);
        }

        if (animationMonster)
        {
            
            // The evolution object stays until Fire1 or Jump is held; then it is destroyed and the
            // bar resumes.
            if(Input.GetButton("Fire1") || Input.GetButton("Jump")){

                Destroy(Evolution.gameObject);
                animationMonster = false;
                animationBar = true;
                
            }  
        
        }

            
    }

    public void PlaySoundEvolution() {

        SfxPlayer.Play(SfxMonsterEvolution);
    
    }

    private void FindData()
    {

        Data = Data_Script.GetInstance();
        
    }

    /// <summary>
    /// Maps a level to a stage: below 1 is the egg (0), 1 to 4 gives 1, 5 to 11 gives 2, 12 and
    /// above gives 3; level 7 gives stage 2.
    /// </summary>
    public GameObject GenerateMonster(int lvl)
    {

        int l = 0;

        if (lvl < 1)
            l = 0;

        else if (lvl < 5)
            l = 1;
        
        else if (lvl < 12)
            l = 2;

        else
            l = 3;

        GameObject temp;

        // The egg is parented under this panel with a fixed scale and offset; later stages are
        // placed at PointMonster.
        if (lvl < 1)
        {
            temp = Main.GetComponent<MainCamera_Script>().GenerateMonster(monster.selectedMonster, l, PointEgg.transform.position);
            temp.transform.parent = this.transform;
            temp.transform.localScale = new Vector3(0.5f, 0.5f, 0f);
            temp.transform.localPosition = new Vector3(-214f, -114f, 0f);
        }

        else
        {
            temp = Main.GetComponent<MainCamera_Script>().GenerateMonster(monster.selectedMonster, l, PointMonster.transform.position);
            temp.transform.localPosition = PointMonster.transform.position;
        }

        return temp;
    }

    /// <summary>
    /// Chooses the evolution prefab from the monster type and lvl1; Update calls it only at levels
    /// 1, 5 and 12, so the final branch of each type serves level 12, and any type other than 1 or
    /// 2 uses the third set.
    /// </summary>
    public GameObject GenerateEvolution()
    {

        if (monster.selectedMonster == 1)
        {

            if(lvl1 == 1)
                return (GameObject)Instantiate(Evolution1Egg, new Vector3(0, 0, 0), Quaternion.identity);

            else if(lvl1 == 5)
                return (GameObject)Instantiate(Evolution1ab , new Vector3(0, 0, 0), Quaternion.identity);

            else
                return (GameObject)Instantiate(Evolution1bc, new Vector3(0, 0, 0), Quaternion.identity);
        }
        else if (monster.selectedMonster == 2)
        {

            if(lvl1 == 1)
                return (GameObject)Instantiate(Evolution2Egg, new Vector3(0, 0, 0), Quaternion.identity);
            
            else if(lvl1 == 5)
                return (GameObject)Instantiate(Evolution2ab, new Vector3(0, 0, 0), Quaternion.identity);
            
            else
                return (GameObject)Instantiate(Evolution2bc, new Vector3(0, 0, 0), Quaternion.identity);
        }
        else{

            if(lvl1 == 1)
                return (GameObject)Instantiate(Evolution3Egg, new Vector3(0, 0, 0), Quaternion.identity);
            
            else if(lvl1 == 5)
                return (GameObject)Instantiate(Evolution3ab, new Vector3(0, 0, 0), Quaternion.identity);
            
            else
                return (GameObject)Instantiate(Evolution3bc, new Vector3(0, 0, 0), Quaternion.identity);
        }
}

    public void EnabledAnimation()
    {
       
        // Start is invoked directly so Data and sliderBar are resolved before use, even if Unity
        // has not yet run Start.
        Start();
        
        monster = Data.getCurrentMonster();
        oldMonster = Data.getOldMonster();
        
        if (oldMonster != null)
        {
            // The bar animates only when level or experience changed since the snapshot.
            if (oldMonster.levelMonster != monster.levelMonster || oldMonster.expMonster != monster.expMonster)
            {
               
                animationBar = true;
                // The slider maximum is the old level's threshold so the bar starts at the old
                // fill.
                sliderBar.maxValue = (1000 + (200 * oldMonster.levelMonster));

                exp2 = monster.expMonster;
                exp1 = oldMonster.expMonster;
                lvl1 = oldMonster.levelMonster;
                lvl2 = monster.levelMonster;

                actualExp = exp1;
                sliderBar.value = actualExp;

            }

        }


        if (animationBar)
        {
            // The monster is spawned for the old level so evolutions during the animation can
            // replace it stage by stage.
            Monster = GenerateMonster(oldMonster.levelMonster);

            this.transform.FindChild("TextBarlvl").GetComponent<Text>().text = oldMonster.levelMonster.ToString();
            this.transform.FindChild("TextExp2").GetComponent<Text>().text = oldMonster.expMonster.ToString() + "/" + (1000 + (200 * oldMonster.levelMonster));
            EnabledPower(lvl1);
   
        }
        else
        { 
            // No animation: show the current level, experience and powers directly.
            Monster = GenerateMonster(monster.levelMonster);
        
            this.transform.FindChild("TextBarlvl").GetComponent<Text>().text = monster.levelMonster.ToString();
            this.transform.FindChild("TextExp2").GetComponent<Text>().text = monster.expMonster.ToString() + "/" + (1000 + (200 * monster.levelMonster));

            sliderBar.maxValue = (1000 + (200 * monster.levelMonster));
            sliderBar.value = monster.expMonster;
            EnabledPower(monster.levelMonster);
        }


        EnabledParticleBar();
        ReadAccountStatistics();
    
    }

    /// <summary>
    /// Hides the bar particles and destroys the spawned monster before the screen is left.
    /// </summary>
    private void DisabledHero()
    {

        DisabledParticleBar();
        Destroy(Monster);

    }

    public void BackButton()
    {

        DisabledHero();
        Messenger.Broadcast("DisabledHero");
        Messenger.Broadcast("EnabledMenu");

    }

    //Abilita in base al livello del mostriciatolo la visualizzazione dei poteri 
    public void EnabledPower(int lvl)
    {
        //Spegne prima le icone dei poteri d'un livello o d'un mostriciatolo di prima
        foreach (Transform child in this.transform)
            if (child.name.StartsWith("Power"))
                child.GetComponent<Image>().enabled = false;
        // Below 3 all slots show Off; 3 to 7 unlock slot 1, 8 to 15 slots 1 and 2, 16 and above
        // all three; unlocked icons are named Power plus slot plus selectedMonster, so monster
        // must be set first.
        if (lvl < 3)
        {
            this.transform.FindChild("Power1Off").GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power2Off").GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power3Off").GetComponent<Image>().enabled = true;
        }
        else if (lvl < 8)
        {
            this.transform.FindChild("Power1" + monster.selectedMonster).GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power2Off").GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power3Off").GetComponent<Image>().enabled = true;
        }
        else if (lvl < 16)
        {
           
            this.transform.FindChild("Power1" + monster.selectedMonster).GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power2" + monster.selectedMonster).GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power3Off").GetComponent<Image>().enabled = true;

        }
        else
        {
            this.transform.FindChild("Power1" + monster.selectedMonster).GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power2" + monster.selectedMonster).GetComponent<Image>().enabled = true;
            this.transform.FindChild("Power3" + monster.selectedMonster).GetComponent<Image>().enabled = true;
        }
    }

    public void EnabledParticleBar() {

        // A particle limit of 1000 shows the experience effect; DisabledParticleBar hides it with
        // 0.
        ParticleExpEffect.GetComponent<ParticleSystem>().maxParticles = 1000;
    }

    public void DisabledParticleBar()
    {

        ParticleExpEffect.GetComponent<ParticleSystem>().maxParticles = 0;
    
    }

    public void ReadAccountStatistics()
    {
        StatisticsAccount temp = new StatisticsAccount();
        temp.ReadStatistics(Data.getCurrentUser());

        // Games played are the sum of speed reader and tachistoscope sessions.
        this.transform.FindChild("NumParGiocateNUM").GetComponent<Text>().text = (temp.getNSessionSpeadReader() + temp.getNSessionTachistoscope()).ToString();
        this.transform.FindChild("PerParNUM").GetComponent<Text>().text= temp.getNGameWin().ToString();
        this.transform.FindChild("NumOreTotNUM").GetComponent<Text>().text = temp.getTimePlayed().ToString();

        
    }
}
