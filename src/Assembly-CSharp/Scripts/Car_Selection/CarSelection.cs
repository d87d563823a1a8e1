/*
 * Runs a five-vehicle selection screen whose 3D models are the children of the "Main Camera"
 * object, one per vehicle, with the 1-based carID choosing child carID - 1. OnNext and OnPrev move
 * carID, swap which child is active, rescale three stat bars and show either the select button or
 * a locked panel with a price. The PlayerPrefs keys "bike1" to "bike5" serve as ownership flags.
 * OnClickCash spends "TotalCash" to set a flag, while the buy and unlock buttons pass product
 * identifiers to PurchaseHandler. Update keeps the current model spinning and clears the locked
 * panel once the current vehicle's flag reads 1, whatever set it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarSelection : MonoBehaviour
{
    /// <summary>
    /// Panel shown over a vehicle whose ownership flag is not 1; OnNext, OnPrev, OnClickCash and
    /// Update switch it on and off.
    /// </summary>
    public GameObject locked;
    /// <summary>
    /// Price label for a locked vehicle, written as "x " plus the price by OnNext and OnPrev.
    /// </summary>
    public Text cash;
    public GameObject select;
    /// <summary>
    /// Bars whose x scale is the stat value; y stays 5 and z stays 1, so only the bar length
    /// changes between vehicles.
    /// </summary>
    public RectTransform speedAmount, handlingAmount, durabilityAmount;
    /// <summary>
    /// Panel offering cash packs, opened by OnClickCash when the balance is too low and closed by
    /// onClickCross.
    /// </summary>
    public GameObject purchaseCash;
    public Text totalCash;
    public PurchaseHandler Ph;
    public AudioSource buttonClick;
    public GameObject loading;
    /// <summary>
    /// 1-based index of the shown vehicle, kept within 1..5 by OnNext and OnPrev; child and flag
    /// lookups subtract 1, so vehicle 3 is child 2 and key "bike3".
    /// </summary>
    int carID = 1;

    void Awake ()
    {
        
    }

    void Start()
    {
        // Restores normal time so RotateCar's Time.deltaTime and the Wait coroutine advance; a
        // scale of 0 would freeze both.
        Time.timeScale = 1;
        totalCash.text = "x " + PlayerPrefs.GetInt("TotalCash");

        // The first two vehicles are marked owned on every start, so neither ever reaches the
        // locked branch.
        PlayerPrefs.SetInt("bike1", 1);
        PlayerPrefs.SetInt("bike2", 1);

        // carID is still 1 here, so this shows child 0 and stores CarID 1.
        SetDefaultCar();
    }
    void Update()
    {
        RotateCar();
        // Polls only while the panel is up; vehicles 1 and 2 need no check because Start always
        // sets their flags.
        if (locked.activeSelf)
        {
            if (carID - 1 == 2 && PlayerPrefs.GetInt("bike3") == 1)
                locked.SetActive(false);
            if (carID - 1 == 3 && PlayerPrefs.GetInt("bike4") == 1)
                locked.SetActive(false);
            if (carID - 1 == 4 && PlayerPrefs.GetInt("bike5") == 1)
                locked.SetActive(false);
        }
    }

    void SetDefaultCar()
    {
        // Activates the current child only; the other children keep whatever active state they
        // have in the scene.
        GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);

        PlayerPrefs.SetInt("CarID", carID);
    }

    void RotateCar()
    {
        // Spins the model 90 degrees per second around its local y axis, about 1.5 degrees a frame
        // at 60 fps.
        GameObject.Find("Main Camera").transform.GetChild(carID - 1).Rotate(0, Time.deltaTime * 90f, 0);
    }

    /// <summary>
    /// Moves one vehicle forward; at carID 5 only the click plays. Example: from 2 to 3 it hides
    /// child 1 and shows child 2. It then sets the bars to 16, 9 and 12 and, if "bike3" is not 1,
    /// hides select, shows "x 8000" and the locked panel.
    /// </summary>
    public void OnNext()
    {
        buttonClick.Play();
        if (carID < 5)
        {
            // Clears the panel first so each branch starts unlocked and only a missing flag turns
            // it back on.
            locked.SetActive(false);
            carID++;

            // After the increment, carID - 2 is the child being left and carID - 1 the new one.
            GameObject.Find("Main Camera").transform.GetChild(carID - 2).gameObject.SetActive(false);
            GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);

            if (carID - 1 == 1)
            {
                speedAmount.localScale = new Vector3(13f, 5f, 1f);
                handlingAmount.localScale = new Vector3(11f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(9f, 5f, 1f);


                if (PlayerPrefs.GetInt("bike2") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    // Only owned vehicles update the 0-based selectedVehicle; a locked one leaves
                    // the last owned choice in place.
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
                else
                {
                    select.SetActive(false);
                    cash.text = "x 0";
                    locked.SetActive(true);
                }
            }
            else if (carID - 1 == 2)
            {
                speedAmount.localScale = new Vector3(16f, 5f, 1f);
                handlingAmount.localScale = new Vector3(9f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(12f, 5f, 1f);

                if (PlayerPrefs.GetInt("bike3") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
                else
                {
                    select.SetActive(false);
                    cash.text = "x 8000";
                    locked.SetActive(true);
                }
            }
            else if (carID - 1 == 3)
            {
                speedAmount.localScale = new Vector3(18f, 5f, 1f);
                handlingAmount.localScale = new Vector3(15f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(17f, 5f, 1f);

                if (PlayerPrefs.GetInt("bike4") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
                else
                {
                    select.SetActive(false);
                    cash.text = "x 24000";
                    locked.SetActive(true);
                }
            }
            else if (carID - 1 == 4)
            {
                speedAmount.localScale = new Vector3(30f, 5f, 1f);
                handlingAmount.localScale = new Vector3(25f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(15f, 5f, 1f);

                if (PlayerPrefs.GetInt("bike5") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
                else
                {
                    select.SetActive(false);
                    cash.text = "x 36000";
                    locked.SetActive(true);
                }
            }
            // Stored on every switch, whether the vehicle is owned or locked.
            PlayerPrefs.SetInt("CarID", carID);
        }
    }

    /// <summary>
    /// Moves one vehicle back; at carID 1 it still clears the locked panel and shows select.
    /// Example: from 3 to 2 it hides child 2 and shows child 1. It then sets the bars to 13, 11 and
    /// 9 and checks "bike2".
    /// </summary>
    public void OnPrev()
    {
        locked.SetActive(false);
        select.SetActive(true);
        buttonClick.Play();
        if (carID > 1)
        {
            locked.SetActive(false);
            select.SetActive(true);
            carID--;
            Debug.Log(carID);
            // After the decrement, carID is the index of the child being left and carID - 1 the
            // new one.
            GameObject.Find("Main Camera").transform.GetChild(carID).gameObject.SetActive(false);
            GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);

            if (carID - 1 == 3)
            {
                speedAmount.localScale = new Vector3(18f, 5f, 1f);
                handlingAmount.localScale = new Vector3(15f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(17f, 5f, 1f);

                if (PlayerPrefs.GetInt("bike4") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
                else
                {
                    select.SetActive(false);
                    cash.text = "x 24000";
                    locked.SetActive(true);
                }
            }
            else if (carID - 1 == 2)
            {
                speedAmount.localScale = new Vector3(16f, 5f, 1f);
                handlingAmount.localScale = new Vector3(9f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(12f, 5f, 1f);

                if (PlayerPrefs.GetInt("bike3") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
                else
                {
                    select.SetActive(false);
                    cash.text = "x 8000";
                    locked.SetActive(true);
                }
            }
            else if (carID - 1 == 1)
            {
                speedAmount.localScale = new Vector3(13f, 5f, 1f);
                handlingAmount.localScale = new Vector3(11f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(9f, 5f, 1f);

                if (PlayerPrefs.GetInt("bike2") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
                else
                {
                    select.SetActive(false);
                    cash.text = "x 0";
                    locked.SetActive(true);
                }
            }
            else if (carID - 1 == 0)
            {
                // Vehicle 1 has no locked branch: Start always sets its flag, so only its stats
                // and selection are applied.
                locked.SetActive(false);
                speedAmount.localScale = new Vector3(12f, 5f, 1f);
                handlingAmount.localScale = new Vector3(10f, 5f, 1f);
                durabilityAmount.localScale = new Vector3(8f, 5f, 1f);

                if (PlayerPrefs.GetInt("bike1") == 1)
                {
                    select.SetActive(true);
                    GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                    GameConstantsLocal.selectedVehicle = carID - 1;
                    locked.SetActive(false);
                }
            }
            PlayerPrefs.SetInt("CarID", carID);
        }
    }

    /// <summary>
    /// Loads the scene one build index below the current one.
    /// </summary>
    public void OnBack()
    {
        buttonClick.Play();
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    /// <summary>
    /// Shows an interstitial only while the remove-ads preference reads 0. It then hides the model,
    /// shows the loading panel and loads the scene one build index above.
    /// </summary>
    public void OnSelect()
    {
        buttonClick.Play();

        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 0)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
        }
        buttonClick.Play();
        GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(false);
        loading.SetActive(true);
        // Wait clears the loading panel after three seconds of scaled time.
        StartCoroutine(Wait(3f));
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    /// <summary>
    /// Buys the current vehicle with in-game cash. Only vehicles 3, 4 and 5 (indices 2 to 4) have a
    /// branch, priced 8000, 24000 and 36000. Example: with 10000 cash on vehicle 3 it sets "bike3"
    /// to 1, leaves 2000 and shows select; with 5000 it opens purchaseCash instead.
    /// </summary>
    public void OnClickCash()
    {
        buttonClick.Play();
        if (carID - 1 == 2)
        {
            if (PlayerPrefs.GetInt("TotalCash") >= 8000)
            {
                select.SetActive(true);
                locked.SetActive(false);
                PlayerPrefs.SetInt("bike3", 1);

                GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                GameConstantsLocal.selectedVehicle = carID - 1;

                // Reads the balance again and writes it back reduced, so the label below shows the
                // amount after purchase.
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - 8000);

                totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
            }
            else
            {
                purchaseCash.SetActive(true);
                // Hides the model while the cash panel is open; onClickCross shows it again.
                GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(false);
                Debug.Log("Purchase cash");
            }
        }
        else if (carID - 1 == 3)
        {
            if (PlayerPrefs.GetInt("TotalCash") >= 24000)
            {
                select.SetActive(true);
                locked.SetActive(false);
                PlayerPrefs.SetInt("bike4", 1);
                GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                GameConstantsLocal.selectedVehicle = carID - 1;

                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - 24000);

                totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
            }
            else
            {
                purchaseCash.SetActive(true);
                GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(false);
                Debug.Log("Purchase cash");
            }
        }
        else if (carID - 1 == 4)
        {
            if (PlayerPrefs.GetInt("TotalCash") >= 36000)
            {
                select.SetActive(true);
                locked.SetActive(false);
                PlayerPrefs.SetInt("bike5", 1);
                GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
                GameConstantsLocal.selectedVehicle = carID - 1;

                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - 36000);

                totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
            }
            else
            {
                purchaseCash.SetActive(true);
                GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(false);
                Debug.Log("Purchase cash");
            }
        }
    }

    /// <summary>
    /// Closes the cash panel and reactivates the current model; each buy method calls this too.
    /// </summary>
    public void onClickCross()
    {
        buttonClick.Play();
        purchaseCash.SetActive(false);
        GameObject.Find("Main Camera").transform.GetChild(carID - 1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Refreshes the balance label, closes the panel, then hands a product identifier to
    /// PurchaseHandler; the medium and large buttons differ only in the identifier.
    /// </summary>
    public void onClickBuySmall()
    {
        buttonClick.Play();
        totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
        onClickCross();
        Ph.Purchase("biketenk");
    }

    public void onClickBuyMedium()
    {
        buttonClick.Play();
        totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
        onClickCross();
        Ph.Purchase("bikethirtyk");
    }

    public void onClickBuyLarge()
    {
        buttonClick.Play();
        totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
        onClickCross();
        Ph.Purchase("bikeseventyfivek");
    }

    /// <summary>
    /// Picks the unlock product by the current vehicle index; vehicles 1 and 2 send nothing.
    /// </summary>
    public void onClickUnlockNow()
    {
        buttonClick.Play();
        if (carID - 1 == 2)
        {
            Ph.Purchase("bikeunlockthird");
        }
        else if (carID - 1 == 3)
        {
            Ph.Purchase("bikeunlockfourth");
        }
        else if (carID - 1 == 4)
        {
            Ph.Purchase("bikeunlockfifth");
        }

    }

    public void onClickUnlockAll()
    {
        buttonClick.Play();
        Ph.Purchase("bikeunlockall");
    }

    /// <summary>
    /// Hides the loading panel once waitTime seconds of scaled time have passed.
    /// </summary>
    IEnumerator Wait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        loading.SetActive(false);
    }
}
