/*
 * Shows a hotel boss letter in the current language.
 */
using UnityEngine;
using TMPro;

public class HotelBossMessageInfo : MonoBehaviour
{
    public HotelBossLine hotelBossLine;
    public TMP_Text hotelBossLineText;

    private void Start()
    {
        // Change the text of the letter according to the language selected.
        string textString = hotelBossLine.GetType().GetField("Text" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(hotelBossLine) as string;
        // The text is read by reflection from the field "Text" plus the language suffix. "/z" is
        // then mapped to a comma and full-width punctuation to ASCII, with "！" gaining a trailing
        // space.
        hotelBossLineText.text = textString.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }        
}
