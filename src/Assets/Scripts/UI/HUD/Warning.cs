/*
 * Full-screen warning that pauses the game. ShowWarning borrows a pooled warning and starts it.
 * WarningStart saves the old timeScale and sets it to 0. WarningFinish restores that value and
 * returns the object to the pool.
 */
using UnityEngine;

public class Warning : MonoBehaviour
{
    public void WarningStart()
    {
        gameObject.SetActive(true);
        transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one * 0.41f;
        AudioManager.PlaySound(AudioManager.warningFilePath, 0.1f);
        transform.GetComponent<Animator>().enabled = true;
        timeBefore = Time.timeScale;
        Time.timeScale = 0;
    }

    public void WarningFinish()
    {
        Time.timeScale = timeBefore;
        PoolManager.Instance.ReturnResource(PoolManager.WarningFilePath, gameObject);
    }

    private float timeBefore;

    public static void ShowWarning()
    {         
        // Skipped while paused, so a second warning never saves 0 as the scale to restore.
        if (Time.timeScale == 0)
        {
            return;
        }
        GameObject w = PoolManager.Instance.BorrowResource(PoolManager.WarningFilePath);

        w.GetComponent<Warning>().WarningStart();
    }
}
