using UnityEngine;

using System;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshCollider))]
public class FortunaWheel : MonoBehaviour
{
    public float wheelRadius = 200f;
    public List<FortunaWheelItemData> availablePrizes = new List<FortunaWheelItemData>();
    public List<FortunaWheelItemData> availableBigPrizes = new List<FortunaWheelItemData>();

    public Inventory settings;
    public InventoryCollector inventory;
    public AudioSource lootSound;
    public GameObject baseItem;
    public int startAvailableCount = 8;
    public int minAvailableCount = 4;
    public float rotationSpeed = 200f;
    public int extraRotations = 2;

    /// <summary>
    /// Number of wheel sections; it is saved as FortunaCount and lowered by one per spin down to
    /// minAvailableCount.
    /// </summary>
    private int availableCount;
    private int availableSpins;
    private float angleSection;

    private float currentAngle = 0;
    private float destAngle;
    private float currentRotationSpeed;

    /// <summary>
    /// Offset between the finger angle and the wheel angle at touch start, so dragging does not
    /// snap the wheel to the finger.
    /// </summary>
    private float startTouchAngle = 0;
    private float currentTouchAngle = 0;
    /// <summary>
    /// Signed change of the finger angle in the last moved frame. Its sign sets the spin direction,
    /// and its size is checked against touchSensitivity.
    /// </summary>
    private float deltaTouchAngle = 0;

    List<FortunaWheelItemData> currentPrizes = new List<FortunaWheelItemData>();
    Vector3 currentTouchPosition;

    List<FortunaWheelItem> wheelItems = new List<FortunaWheelItem>();

    float spinDirection;
    bool isSpinning = false;
    /// <summary>
    /// Set by the first spin and cleared only in OnEnable, so touch input is ignored after one spin
    /// per opening.
    /// </summary>
    bool didSpin = false;

    public float touchSensitivity;

    public Camera wheelCamera;

    public GameObject prizeDialog;
    public FortunaWheelItem prizeItem;
    public UIButton exitButton;
    public UIButtonMessage diamondMessage;
    public UIButtonScale diamondScale;

    // spin sometime with diamonds
    public int respinCost;
    public UIButton respinButton;
    public UILabel respinLabel;
    public AudioClip purchaseSound;

    #region Properties

    bool _canSpin;
    /// <summary>
    /// The setter also tints the wheel: grey when a spin is available, dark red when not.
    /// </summary>
    bool canSpin
    {
        get
        {
            return _canSpin;
        }
        set
        {
            _canSpin = value;

            if (_canSpin)
            {
                SetWheelColor(new Color(0.7f, 0.7f, 0.7f));
            }
            else
            {
                SetWheelColor(new Color(0.5f, 0f, 0));
            }
        }
    }

    #endregion

    #region Functions

    void OnEnable()
    {
        currentAngle = 0;
        startTouchAngle = 0;
        currentTouchAngle = 0;
        deltaTouchAngle = 0;
        currentRotationSpeed = rotationSpeed;
        isSpinning = false;
        didSpin = false;

        transform.localRotation = Quaternion.identity;

        // Counts come from CharPrefs, so reopening the wheel keeps the spins and sections that
        // were left.
        availableCount = CharPrefs.Current().GetInt("FortunaCount", startAvailableCount);
        availableSpins = CharPrefs.Current().GetInt("FortunaSpins", 0);

        currentPrizes.Clear();

        string time = CharPrefs.Current().GetString("FortunaCurrent", string.Empty);
        
        if (!string.IsNullOrEmpty(time))
        {
            DateTime lastSpin;
            if (!DateTime.TryParse(time, out lastSpin))
                lastSpin = DateTime.MinValue;
            // Compares calendar dates only, so a spin at 23:59 followed by opening at 00:01 counts
            // as one day later.
            TimeSpan difference = DateTime.Now.Date - lastSpin.Date;
            
            // On a new day the wheel gets its full sections back plus one free spin. That spin is
            // stored only when SpinWheel saves FortunaSpins.
            if (difference.Days > 0)
            {
                availableCount = startAvailableCount;
                CharPrefs.Current().SetInt("FortunaCount", availableCount);
                availableSpins++;
            }

            string initial = CharPrefs.Current().GetString("FortunaInitial", string.Empty);
            DateTime startSpin;
            if (!DateTime.TryParse(initial, out startSpin))
                startSpin = DateTime.MinValue;
            difference = DateTime.Now.Date - startSpin.Date;
            
            // FortunaInitial marks the start of the current streak of daily spins; after five or
            // more days the pool becomes the big prizes.
            if (difference.Days >= 5)
            {
                foreach (FortunaWheelItemData itemData in availableBigPrizes)
                {
                    currentPrizes.Add(itemData);
                }
            }
            else 
            {
                foreach (FortunaWheelItemData itemData in availablePrizes)
                {
                    currentPrizes.Add(itemData);
                }
            }
        }
        else
        {
            //gives user a free spin
            availableSpins++;
            foreach (FortunaWheelItemData itemData in availablePrizes)
            {
                currentPrizes.Add(itemData);
            }
        }

        // Shrinks the pool by the sections already lost, taking the most favored prizes first.
        // With startAvailableCount 8 and availableCount 6, the two highest-favor prizes are
        // removed.
        for(int i = startAvailableCount - availableCount; i > 0; i--)
        {
            RemoveHighestFavoredItem();
        }

        CreateWheel();
        

        prizeDialog.SetActive(false);
        exitButton.isEnabled = true;
        diamondMessage.enabled = true;
        diamondScale.enabled = true;
        canSpin = (availableSpins > 0);
        respinLabel.text = respinCost.ToString();
        respinButton.isEnabled = !canSpin;
    }

    void Exit()
    {
        Helper.DestroyChildren(gameObject, false);
        settings.GameMode();
    }

    void ShowPurchaseDiamond()
    {
        Helper.DestroyChildren(gameObject, false);
        settings.ShowPurchaseDiamond();
    }

    void SpinWheel()
    {
        availableSpins--;
        CharPrefs.Current().SetInt("FortunaSpins", availableSpins);

        // Each spin removes one section until minAvailableCount is reached. With 8 and 4, the
        // wheel shrinks through 7, 6 and 5 to 4 and stays there.
        if (availableCount > minAvailableCount)
        {
            
            availableCount--;
            CharPrefs.Current().SetInt("FortunaCount", availableCount);
        }
        
        exitButton.isEnabled = false;
        diamondMessage.enabled = false;
        diamondScale.enabled = false;
        
        isSpinning = true;
        didSpin = true;
        
        // The last drag delta sets the direction, and a zero or negative delta spins backwards.
        // Backward spins start one turn lower, matching the extra 360 that SelectRandomPrize adds
        // to their target.
        spinDirection = deltaTouchAngle > 0 ? 1 : -1;
        if (spinDirection < 0)
        {
            currentAngle -= 360f;
        }
        
        // Must follow the direction choice, since the target angle depends on spinDirection.
        SelectRandomPrize();
        
        string time = CharPrefs.Current().GetString("FortunaCurrent", string.Empty);
        
        if (!string.IsNullOrEmpty(time))
        {
            DateTime lastSpin;
            if (!DateTime.TryParse(time, out lastSpin))
                lastSpin = DateTime.MinValue;
            TimeSpan difference = DateTime.Now.Date - lastSpin.Date;
            // Dates are stored as short date strings in the current culture and read back with
            // TryParse; an unreadable value counts as DateTime.MinValue.
            CharPrefs.Current().SetString("FortunaCurrent", DateTime.Now.ToShortDateString());

            // A gap of more than one day breaks the streak, so FortunaInitial restarts at today;
            // spins on consecutive days keep it.
            if (difference.Days > 1)
            {
                CharPrefs.Current().SetString("FortunaInitial", DateTime.Now.ToShortDateString());
            }
            else
            {
                string initial = CharPrefs.Current().GetString("FortunaInitial", string.Empty);
                DateTime startSpin;
                if (!DateTime.TryParse(initial, out startSpin))
                    startSpin = DateTime.MinValue;
                difference = DateTime.Now.Date - startSpin.Date;

                // Once a streak reaches five days it restarts from today. OnEnable therefore
                // offers the big pool on that day, and the next spin returns the wheel to the
                // normal pool.
                if (difference.Days >= 5)
                {
                    CharPrefs.Current().SetString("FortunaInitial", DateTime.Now.ToShortDateString());
                }
            }
        }
        else
        {
            CharPrefs.Current().SetString("FortunaCurrent", DateTime.Now.ToShortDateString());
            CharPrefs.Current().SetString("FortunaInitial", DateTime.Now.ToShortDateString());
        }

        CharPrefs.Current().Save();
    }

    void AllowRespin()
    {
        // Spends respinCost diamonds for one extra spin; without enough diamonds it opens the
        // screen for getting more.
        if (DiamondManager.value >= respinCost)
        {
            DiamondManager.Spend(respinCost);
            canSpin = true;
            respinButton.isEnabled = false;
            availableSpins++;
            CharPrefs.Current().SetInt("FortunaSpins", availableSpins);
            CharPrefs.Current().Save();
            if (!NGUITools.mute)
            {
                NGUITools.PlaySound(purchaseSound);
            }
        }
        else
        {
            settings.ShowMoreDiamond();
        }
    }

    #endregion

    #region Callbacks

    void Update()
    {
        if (!canSpin)
        {
            return;
        }

        if (!didSpin && !isSpinning && Input.touchCount > 0 && Input.multiTouchEnabled)
        {
            Touch t = Input.GetTouch(0);
            Ray touchRay = wheelCamera.ScreenPointToRay(t.position);

            if (t.phase == TouchPhase.Began)
            {
                deltaTouchAngle = 0;
            }

            RaycastHit hit;
            // A hit within 50 units of the wheel camera gives the finger's point in world space.
            if (Physics.Raycast(touchRay, out hit, 50f))
            {
                Vector3 dir = hit.point - transform.position;
                float lastAngle = currentTouchAngle;
                // Angle of the finger around the wheel centre, shifted by -90 so that 0 points up,
                // then wrapped into 0 to 360. A point straight right gives -90, which is stored as
                // 270.
                currentTouchAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;

                if (currentTouchAngle < 0)
                {
                    currentTouchAngle += 360f;
                }

                if (t.phase == TouchPhase.Began)
                {
                    startTouchAngle = currentTouchAngle - currentAngle;
                }
                else if (t.phase == TouchPhase.Moved)
                {
                    currentAngle = currentTouchAngle - startTouchAngle;
                    deltaTouchAngle = Mathf.DeltaAngle(lastAngle, currentTouchAngle);
                    currentRotationSpeed = Mathf.Max(deltaTouchAngle, rotationSpeed);
                }
            }
            else if (Mathf.Abs(deltaTouchAngle) > touchSensitivity)
            {
                // A finger that leaves the wheel after a drag faster than touchSensitivity starts
                // the spin like a flick.
                SpinWheel();
            }

            // Releasing the finger spins only if the last drag step exceeded touchSensitivity; the
            // isSpinning check prevents a second spin in the same frame.
            if (!isSpinning && (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && Mathf.Abs(deltaTouchAngle) > touchSensitivity)
            {
                SpinWheel();
            }
        }

        if (isSpinning)
        {
            // Speed eases out with the square of progress: halfway there, delta is 1 - 0.25 =
            // 0.75. It never drops below 0.05, so the wheel always arrives.
            float delta = Mathf.Clamp(1f - Mathf.Pow(currentAngle / (float)destAngle, 2f), 0.05f, 1.0f);
            currentAngle += (currentRotationSpeed * spinDirection * delta * Time.deltaTime);

            if (Mathf.Abs(currentAngle) > destAngle)
            {
                isSpinning = false;
                AwardPrize();
                
                Helper.DestroyChildren(gameObject, false);
                transform.parent.parent.gameObject.SetActive(false);
                
                prizeDialog.SetActive(true);
            }
        }

        transform.localRotation = Quaternion.Euler(Vector3.forward * currentAngle);
    }

    #endregion

    #region Helper

    void CreateWheel()
    {
        Mesh circle = CreateMesh.Circle(availableCount, wheelRadius);

        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        meshFilter.sharedMesh = circle;

        MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();
        meshCollider.sharedMesh = circle;

        angleSection = 360f / availableCount;

        float itemRadius = wheelRadius * 0.7f;

        wheelItems.Clear();

        // All sections but the last get distinct prizes drawn at random from the pool, which must
        // hold at least availableCount - 1 entries. The last section always gets a random big
        // prize.
        for (int i = 0; i < availableCount - 1; i++)
        {
            int random = UnityEngine.Random.Range(0, currentPrizes.Count);

            AddWheelItem(currentPrizes[random], i, itemRadius);

            currentPrizes.RemoveAt(random);
        }

        AddWheelItem(availableBigPrizes[UnityEngine.Random.Range(0, availableBigPrizes.Count)], availableCount - 1, itemRadius);
    }

    void SetWheelColor(Color color)
    {
        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        meshFilter.renderer.material.color = color;
    }

    void AddWheelItem(FortunaWheelItemData data, int index, float radius)
    {
        GameObject item = Instantiate(baseItem) as GameObject;
        FortunaWheelItem fi = item.GetComponent<FortunaWheelItem>();
        fi.data = data;
        fi.Activate();
        item.SetActive(true);

        // p0 and p1 are the section's edge points on a circle of the given radius, measured from
        // the top. The item sits at their midpoint, turned to face away from the centre.
        Vector3 p0 = Quaternion.AngleAxis(index * angleSection, Vector3.back) * Vector3.up * radius;
        Vector3 p1 = Quaternion.AngleAxis((index+1) * angleSection, Vector3.back) * Vector3.up * radius;
        Vector3 middle = (p0 + p1) * 0.5f;

        item.transform.parent = transform;
        item.transform.localScale = Vector3.one;

        item.transform.localRotation = Quaternion.AngleAxis(Mathf.Atan2(middle.y, middle.x) * Mathf.Rad2Deg - 90f, Vector3.forward);
        item.transform.localPosition = middle + Vector3.forward * -2f;

        wheelItems.Add(fi);
    }

    void SelectRandomPrize()
    {
        if (wheelItems.Count > 0)
        {
            // Favor acts as a weight. With favors 1, 3 and 1 the total is 5: a roll of 0 picks the
            // first item, 1 to 3 the second, and 4 the third. If all favors are zero no item
            // matches, and destAngle and prizeItem stay unchanged.
            int favorTotal = 0;

            foreach (FortunaWheelItem fi in wheelItems)
            {
                favorTotal += fi.data.favor;
            }

            int random = UnityEngine.Random.Range(0, favorTotal);
            int index = 0;

            for (int i = 0; i < wheelItems.Count; i++)
            {
                FortunaWheelItem fi = wheelItems[i];

                index += fi.data.favor;

                if (random < index)
                {
                    // A jitter of up to 0.49 of a section keeps the stop point inside the chosen
                    // section.
                    float random11 = angleSection * 0.49f;
                    destAngle = 360f * extraRotations + UnityEngine.Random.Range(-random11, random11);
                    
                    if (spinDirection < 0)
                    {
                        // Section i is centred at (i + 0.5) sections. The backward target counts
                        // sections from the other side and adds a full turn. With 8 sections of 45
                        // and extraRotations 2, i = 2 gives 832.5 forward, and 1327.5 backward,
                        // which as -1327.5 is also 112.5 modulo 360 (before jitter).
                        destAngle += (0.5f + (wheelItems.Count - i - 1)) * angleSection + 360f;
                    }
                    else
                    {
                        destAngle += (0.5f + i) * angleSection;
                    }
                    
                    prizeItem.data = fi.data;
                    prizeItem.Activate();

                    break;
                }
            }
        }
    }

    void RemoveHighestFavoredItem()
    {
        if (currentPrizes.Count > 0)
        {
            int highestIndex = 0;

            // Ties keep the earliest entry, since only a strictly higher favor replaces it.
            for (int i = 1; i < currentPrizes.Count; i++)
            {
                if(currentPrizes[i].favor > currentPrizes[highestIndex].favor)
                {
                    highestIndex = i;
                }
            }

            currentPrizes.RemoveAt(highestIndex);
        }
    }

    void AwardPrize()
    {
        if (availableSpins <= 0)
        {
            canSpin = false;
        }
        
        // The Loot component's data byte is passed along with the item; without one, 0 is used.
        Loot loot = prizeItem.InvItem.loot.GetComponent<Loot>();
        
        if (inventory.CanCollect(prizeItem.data.name, loot != null ? loot.data : (byte)0, prizeItem.data.count)) 
        {
            if (!NGUITools.mute)
            {
                lootSound.Play();
            }
            
            inventory.Collect(prizeItem.data.name, loot != null ? loot.data : (byte)0, prizeItem.data.count);
        }
        else
        {
            // A prize that does not fit is dropped as loot at the inventory's parent position
            // instead.
            inventory.DropLoot(inventory.transform.parent.position, prizeItem.data.name, loot != null ? loot.data : (byte)0, prizeItem.data.count, false);
        }
    }

    #endregion
}

// ITEM
public class FortunaWheelItem : MonoBehaviour
{
    public FortunaWheelItemData data;

    InvBaseItem _invItem;
    int _value;

    #region Public

    public void Activate()
    {
        InvItem = InvDatabase.FindByName(data.name);
        // Uses integer division: a count of 10 with durability 5 shows 2, and the label is hidden
        // for results of one or less.
        int count = data.count / _invItem.durability;
        
        if (count > 1)
        {
            CountLabel.text = count.ToString();
            CountLabel.gameObject.SetActive(true);
        }
        else
        {
            CountLabel.gameObject.SetActive(false);
        }
        
        Icon.spriteName = InvItem.iconName;
        // Value multiplies the price by the raw count, not by the displayed count.
        Value = InvItem.price * data.count;
    }

    #endregion

    #region Properties

    public InvBaseItem InvItem
    {
        get { return _invItem; }
        protected set { _invItem = value; }
    }

    public int Value
    {
        get { return _value; }
        protected set { _value = value; }
    }

    public UILabel CountLabel
    {
        get { return transform.Find("Count").gameObject.GetComponent<UILabel>(); }
    }

    public UISprite Icon
    {
        get { return transform.Find("Icon").gameObject.GetComponent<UISprite>(); }
    }

    public UISprite Shadow
    {
        get { return transform.Find("Shadow").gameObject.GetComponent<UISprite>(); }
    }

    #endregion
}

[Serializable]
public class FortunaWheelItemData
{
    public string name;
    public int count;
    public int favor;

    public FortunaWheelItemData()
    {
        name = "~Unknown~";
        count = 1;
        favor = 1;
    }
}
