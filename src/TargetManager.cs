/*
 * Shows level buttons with locks based on a progress string kept in PlayerPrefs under levelMode,
 * which is set to "100000" on first run. LevelEndCheck reports progress through
 * CommonManager.UpdateLevels and refreshes the locks 0.3 seconds later.
 */
using UnityEngine;
using ExtensionMethod;

public class TargetManager : MonoBehaviour 
{
	public string levelMode,levelStr;
	public GameObject lockP, btnP;
	public GameObject[]  locks,btns,texts;
	public bool[] lockBools;

	void Start () 
	{
		if (PlayerPrefs.GetString (levelMode) == string.Empty) 
		{
			PlayerPrefs.SetString(levelMode,"100000");
		}

		levelStr = PlayerPrefs.GetString (levelMode);
		// One flag per character of the stored string, so locks and btns need at least that many
		// entries.
		lockBools = new bool[levelStr.Length];
		Dolock ();
        if (texts.Length > 0)
        {
            texts[0].SetActive(true);
            texts[1].SetActive(false);
        }
	}

	
	void Update ()
	 {
	
	}
	public void HidePop()
    {
		gameObject.VisibleObj (false);
    }
	public void Dolock()
	{
		print ("Dolock");
		print (PlayerPrefs.GetString (levelMode));
		lockBools.CheckLevels (levelMode);
		
		for (int i = 0; i < lockBools.Length; i++) 
		{
			if (lockBools [i]) 
			{
				locks [i].SetActive (false);
				btns [i].EnableDrag (true);
			} 
			else 
			{
				locks [i].SetActive (true);
				btns [i].EnableDrag (false);
			}
		}


	}
	public void LevelEndCheck()
    {
        if (texts.Length > 0)
        {
            texts[0].SetActive(false);
            texts[1].SetActive(true);
        }
		int count = 0;
		for (int i = 0; i < lockBools.Length; i++) 
		{
			if (lockBools [i]) 
			{
				count++;
			}
		}
		print (count);

		// Progress is reported only while some level is still locked; for example, 2 unlocked out
		// of 6 calls UpdateLevels(levelMode, 2).
		if (count < lockBools.Length) 
		{
			CommonManager.UpdateLevels (levelMode, count);
		}
		Invoke ("Dolock", 0.3f);
		gameObject.VisibleObj (true);
    }
	
}
