using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reel of the slot machine. While spinning it flips through the symbols; StopSpin slows it
/// down and lands on the given symbol. The symbol id is the index into symbols, as in
/// SlotMachineMinigameManager.symbolWeights.
/// </summary>
public class Reel : MonoBehaviour
{
    public Image symbolImage;
    public Sprite[] symbols;
    public float symbolInterval = 0.05f;
    public int slowDownSteps = 4;

    public bool isSpinning;
    public int currentSymbol;

    private Coroutine spinCoroutine;

    public void StartSpin()
    {
        if (isSpinning)
        {
            return;
        }
        isSpinning = true;
        spinCoroutine = StartCoroutine(Spin());
    }

    private IEnumerator Spin()
    {
        while (isSpinning)
        {
            ShowSymbol(currentSymbol + 1);
            yield return new WaitForSeconds(symbolInterval);
        }
    }

    /// <summary>
    /// Runs as a coroutine of the caller and ends once the reel shows result.
    /// </summary>
    public IEnumerator StopSpin(int result)
    {
        isSpinning = false;
        if (spinCoroutine != null)
        {
            StopCoroutine(spinCoroutine);
            spinCoroutine = null;
        }

        // The last few symbols pass more and more slowly, ending on the result.
        for (int i = slowDownSteps; i > 0; i--)
        {
            ShowSymbol(result - i);
            yield return new WaitForSeconds(symbolInterval * (slowDownSteps - i + 2));
        }
        ShowSymbol(result);

        LeanTween.cancel(symbolImage.gameObject);
        symbolImage.transform.localScale = Vector3.one;
        LeanTween.scale(symbolImage.gameObject, Vector3.one * 1.1f, 0.1f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.2f);
    }

    private void ShowSymbol(int index)
    {
        int count = symbols.Length;
        currentSymbol = ((index % count) + count) % count;
        symbolImage.sprite = symbols[currentSymbol];
    }
}
