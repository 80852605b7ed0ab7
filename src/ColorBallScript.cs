/*
 * Sets up the look and behaviour of a ball from its BallColor when the ball is spawned.
 * SetColor(BallColor) splits a variant such as redkey into a special-type code (panda, key, chain
 * or spider) and a plain base colour. It sets the overlay child, the flags on the ball component
 * and the panda registry from the code, and the main sprite, tag and wheel children from the base
 * colour. Coroutines run the key blink and the large panda frame loop. Update destroys the ball
 * once it has fallen away unparented.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ColorBallScript : MonoBehaviour {


    public Sprite[] sprites, LargePandaAnimation;
    public BallColor mainColor;
    public Sprite smallPanda;
    public Sprite smallKey, smallKeyAnimation, largeKeyAnimation;
    public Sprite smallspider, silverBall;
    public Sprite plus3Wheel, fireWheel, thunderWheel1, thunderWheel2;
    [HideInInspector]
    public bool SmallPandaKey ;
    [HideInInspector]
    public bool CanAnimation=true;

    void Start () {
		
	}

    #region Set color when spawned

    // SetColor
    public void SetColor(BallColor color)
    {
        // The code drives every branch below: for example greenchain gives 3, which clears the
        // overlay sprite, shows the chain child and sets isChainBall.
        int NumberOfPandaKey = PandaKeyBall(color);
        #region Small Panda/Key Set


      

        transform.Find("smallpanda").GetComponent<SpriteRenderer>().sprite = NumberOfPandaKey == 0 || NumberOfPandaKey == 3 ? null
         : NumberOfPandaKey == 1 ? smallPanda : smallKey;

        if (NumberOfPandaKey > 0)
        {
            if (NumberOfPandaKey == 1)
            {
                // GetComponentInChildren searches this object first, then its children, so the
                // PandaAnimation may sit on the ball itself or on the overlay.
                creatorBall.Instance.Pandas.Add(GetComponentInChildren<PandaAnimation>());
            }

            if (NumberOfPandaKey == 2)
            {
                transform.Find("smallpanda").localScale = new Vector3(1.1f, 1.1f, 1.0f);
                StartCoroutine(PlayAnimation());
            }
            // Only codes 1 and 2 leave SmallPandaKey true; codes 3 and 4 set it false, and code 0
            // leaves it unchanged.
            SmallPandaKey = true;
        }

        if (NumberOfPandaKey == 3)
        {
            transform.Find("chain").gameObject.SetActive(true);
            transform.GetComponent<ball>().isChainBall = true;
            SmallPandaKey = false;
        }

        if (NumberOfPandaKey == 4)
        {
            // The spider sprite replaces the key sprite that the ternary above assigns to codes 2 and 4.
            transform.Find("smallpanda").GetComponent<SpriteRenderer>().sprite = smallspider;
            transform.Find("smallpanda").localScale = Vector3.one;
            transform.GetComponent<ball>().isSpiderBall = true;
            SmallPandaKey = false;
        }

        #endregion

        #region Special Balls set
        if (color == BallColor.largepanda)
            Anim();
        // Large and centre balls draw at sorting order 9, so they are above the wheels created
        // below, which use order 0 and -1.
        if (color == BallColor.largepanda || color == BallColor.largekey || color == BallColor.centerball)
            GetComponent<SpriteRenderer>().sortingOrder = 9;
        if (color == BallColor.largepanda)
        {
            transform.localScale = new Vector3(1.15f, 1.15f, 1f);
            transform.position += new Vector3(-0.015f, 0.0155f, 0f);
        }
        // Variant colours collapse to their base, so a redkey ball gets mainColor red, the sprite
        // named "ball_red" and the tag "red". Unity requires that tag to be defined in the
        // project.
        mainColor = ConvertColor(color);
        // List.Find returns null when no sprite has the built name, which leaves the renderer with
        // no sprite.
        GetComponent<SpriteRenderer>().sprite = sprites.ToList().Find(item => item.name == "ball_" + mainColor.ToString());
        SetSettings(mainColor);
        gameObject.tag = mainColor.ToString();
         
        #endregion

        #region Wheels
        if (mainColor == BallColor.plus3 || mainColor == BallColor.fire || mainColor == BallColor.thunder)
        {
            // The wheel is a new child that follows the ball. The plus3 wheel spins at speed 4 and
            // the fire and thunder wheels at -4.
            GameObject Wheel = new GameObject();
            Wheel.AddComponent<SpriteRenderer>().sprite =
                mainColor == BallColor.plus3 ? plus3Wheel : mainColor == BallColor.fire ? fireWheel : thunderWheel1;
            Wheel.GetComponent<SpriteRenderer>().sortingLayerName = "MiddleGround";
            Wheel.GetComponent<SpriteRenderer>().sortingOrder = 0;
            Wheel.transform.position = transform.position;
            Wheel.transform.SetParent(transform);
            Wheel.transform.localScale=Vector3.one;
            Wheel.AddComponent<TransformRotator>().speed = mainColor == BallColor.plus3 ?4 : -4;
            Wheel.name = "RotateWheel";

            //If thunder additional wheel is needed
            if(mainColor==BallColor.thunder)
            {
                // The second thunder wheel draws behind the first (order -1) and has no rotator,
                // so it stays still. Both children share the name "RotateWheel".
                GameObject BottomWheel = new GameObject();
                BottomWheel.AddComponent<SpriteRenderer>().sprite = thunderWheel2;
                BottomWheel.GetComponent<SpriteRenderer>().sortingLayerName = "MiddleGround";
                BottomWheel.GetComponent<SpriteRenderer>().sortingOrder = -1;
                BottomWheel.transform.position = transform.position;
                BottomWheel.transform.SetParent(transform);
                BottomWheel.transform.localScale = Vector3.one;
                BottomWheel.name = "RotateWheel";
            }
        }
        #endregion

    }

    IEnumerator PlayAnimation()
    {
        // The random first delay of 1 to 3 seconds staggers key balls spawned together. After
        // that, each blink repeats every 3.52 to 6.42 seconds.
        yield return new WaitForSeconds(Random.Range(1f,3f));
        while (true)
        {
            // The overlay child is looked up again on each pass, so the loop goes on without error
            // if that child has been removed.
            if (transform.Find("smallpanda") != null)
            {
                transform.Find("smallpanda").GetComponent<Animation>().Play();
            }
            yield return new WaitForSeconds(3.42f + Random.Range(0.1f, 3f));
        }
    }

    public void SetSilver(){
        GetComponent<SpriteRenderer>().sprite = silverBall;
        tag = "spider";
    }

    void EndSpiderAnimation(){
        // Each entry in nearBalls must carry a ColorBallScript, because the result of GetComponent
        // is used without a check.
        foreach (var item in GetComponent<ball>().nearBalls)
        {
            item.GetComponent<ColorBallScript>().SetSilver();
        }
    }

    public bool IsSpiderActive(){
        // Spider state is read from the sprite alone, so only SetSilver, or any other assignment
        // of silverBall, makes this true.
        return GetComponent<SpriteRenderer>().sprite == silverBall;
    }

    #endregion


   
    //# Returns 0 for non-pandakey, 1 for panda, 2 for key, 3 for chain and 4 for spider
    #region PandaKeyConvert

    int PandaKeyBall(BallColor B)
    {
        if (B == BallColor.bluepanda || B == BallColor.greenpanda || B == BallColor.redpanda || B == BallColor.violetpanda || B == BallColor.yellowpanda)
            return 1;
        if (B == BallColor.bluekey || B == BallColor.greenkey || B == BallColor.redkey || B == BallColor.violetkey || B == BallColor.yellowkey)
            return 2;
        if (B == BallColor.bluechain || B == BallColor.greenchain || B == BallColor.redchain || B == BallColor.violetchain || B == BallColor.yellowchain)
            return 3;
        if (B == BallColor.bluespider || B == BallColor.greenspider || B == BallColor.redspider || B == BallColor.violetspider || B == BallColor.yellowspider)
            return 4;
        return 0;
    }
    #endregion

    //#Returns converted color which includes pandakey color
    BallColor ConvertColor(BallColor B)
    { 
        // Each group maps the panda, key, chain and spider forms of one colour to that colour. Any
        // other value, such as largepanda or fire, is returned unchanged.
        if (B == BallColor.bluepanda || B == BallColor.bluekey||B == BallColor.bluechain || B == BallColor.bluespider )
            return BallColor.blue;
        if(B==BallColor.greenpanda || B == BallColor.greenkey || B == BallColor.greenchain || B == BallColor.greenspider)
            return BallColor.green;
        if(B==BallColor.redpanda || B == BallColor.redkey || B == BallColor.redchain || B == BallColor.redspider)
            return BallColor.red;
        if(B==BallColor.violetpanda || B == BallColor.violetkey || B == BallColor.violetchain || B == BallColor.violetspider)
            return BallColor.violet;
        if(B==BallColor.yellowpanda || B == BallColor.yellowkey || B == BallColor.yellowchain || B == BallColor.yellowspider)
            return BallColor.yellow;
        return B;
    }

    #region Settings

    void SetSettings(BallColor color) {

    }

    #endregion

    #region Set color by Id

    //# Default Setup with id
    public void SetColor(int color)
    {
        // The enum's integer value is used directly as an index, so sprites must be ordered to
        // match BallColor. A value past the array's end throws.
        mainColor = (BallColor)color;
        GetComponent<SpriteRenderer>().sprite = sprites[color];
    }

    public void ChangeRandomColor()
    {
        mainscript.Instance.GetColorsInGame();
        // Random.Range with int arguments excludes its upper bound, so the index runs from 0 to
        // Count-1.
        SetColor(mainscript.colorsDict[Random.Range(0, mainscript.colorsDict.Count)]);
        GetComponent<Animation>().Stop();
    }
    #endregion

    #region Update

    void Update () {
        // Only detached balls below y = -16 are destroyed. A ball still parented in the grid
        // survives whatever its height.
        if (transform.position.y <= -16 && transform.parent == null)
        {
            Destroy(gameObject);
        }
    }
    #endregion

    #region Large Panda Animation

    public void Anim()
    {
        StartCoroutine(StartAnimation());
    }

    /// <summary>
    /// Each frame shows for 0.1 s. After the last frame the index wraps to 0 and a further 1 to 3 s
    /// pause follows, so the final frame stays up longest. Setting CanAnimation false stops the
    /// loop at its next check.
    /// </summary>
    IEnumerator StartAnimation()
    {
        int i = 0;
        SpriteRenderer MySprite = GetComponent<SpriteRenderer>();
        while (CanAnimation)
        {
            MySprite.sprite = LargePandaAnimation[i];
            i++;
            if (i == LargePandaAnimation.Length)
            {
                i = 0;
                yield return new WaitForSeconds(Random.Range(1f, 3f));
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void ChangeSortingOrder(int Order){
        GetComponent<SpriteRenderer>().sortingOrder = Order;
    }


    #endregion

}
