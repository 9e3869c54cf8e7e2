/*
 * Shows the saved statistics on a canvas and opens or closes that canvas, playing the shared
 * button sound on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsUI : MonoBehaviour
{
    [SerializeField] private Text Wins;
    [SerializeField] private Text Losses;
    [SerializeField] private Text TotalTime;
    [SerializeField] private Text FastestTime;
    [SerializeField] private Text MarshalVSSpy;
    [SerializeField] private Text BombsDefused;

    [SerializeField] private GameObject StatisticsCanvas;

    private void Update()
    {
        // Every label is rewritten from StatisticsManager.instance on each frame, so that instance
        // must already be set before this component's first Update runs.
        Wins.text = StatisticsManager.instance.GetTotalWins();
        Losses.text = StatisticsManager.instance.GetTotalLosses();
        TotalTime.text = StatisticsManager.instance.GetTotalTimeString();
        FastestTime.text = StatisticsManager.instance.GetFastestTimeString();
        MarshalVSSpy.text = StatisticsManager.instance.GetTotalMarshalKilsBySpy();
        BombsDefused.text = StatisticsManager.instance.GetTotalBombsDefused();
    }

    public void CloseStatistics()
    {
        AudioHandler.instance.ButtonSound.Play();
        StatisticsCanvas.SetActive(false);
    }

    public void OpenStatistics()
    {
        AudioHandler.instance.ButtonSound.Play();
        StatisticsCanvas.SetActive(true);
    }
}
