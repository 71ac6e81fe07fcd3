/*
 * Keeps a TMP dropdown's option labels translated. Each option's untranslated text is cached once,
 * and the labels are rewritten from that cache through LocalizationManager. The cache and the
 * value-changed listener are set up together on the first Awake or OnEnable, and a flag stops
 * either from repeating. Translating from the cache rather than the current labels keeps a second
 * refresh from translating text that is already translated. Labels are refreshed on every enable
 * and every selection change.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class LocalizedDropdown : MonoBehaviour
{
    [SerializeField] private TMP_Dropdown dropdown;
    /// <summary>
    /// Index i holds option i's text as first seen; null options are stored as empty strings so the
    /// indices still line up.
    /// </summary>
    private readonly List<string> originalOptionTexts = new List<string>();
    private bool initialized = false;
    
    private void Reset()
    {
        dropdown = GetComponent<TMP_Dropdown>();
    }
    
    private void Awake()
    {
        if (!dropdown) dropdown = GetComponent<TMP_Dropdown>();
        CacheOriginalOptionTextsIfNeeded();
    }
        
    private void OnEnable()
    {
        CacheOriginalOptionTextsIfNeeded();
        RefreshLocalization();
    }
    
    private void OnDestroy()
    {
        if (dropdown != null)
        {
            dropdown.onValueChanged.RemoveListener(OnDropdownValueChanged);
        }
    }
    
    private void CacheOriginalOptionTextsIfNeeded()
    {
        // Once initialized, this returns at once, so options added to the dropdown later are never
        // cached.
        if (initialized || dropdown == null) return;
            
        // 각 옵션의 원본 텍스트 저장
        originalOptionTexts.Clear();
        if (dropdown.options != null)
        {
            foreach (var option in dropdown.options)
            {
                originalOptionTexts.Add(option != null ? option.text : "");
            }
        }
        
        // 드롭다운 값 변경 리스너 등록
        dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
        initialized = true;
    }
    
    private void OnDropdownValueChanged(int value)
    {
        RefreshLocalization();
    }
    public void RefreshLocalization()
    {
        if (dropdown == null || dropdown.options == null) return;
        
        // 캐시되지 않은 경우 초기화
        if (!initialized) CacheOriginalOptionTextsIfNeeded();
        
        // 각 옵션 텍스트 업데이트
        int count = Mathf.Min(dropdown.options.Count, originalOptionTexts.Count);
        for (int i = 0; i < count; i++)
        {
            string originalText = originalOptionTexts[i];
            dropdown.options[i].text = LocalizationManager.instance.Translate(originalText);
        }
        
        // 현재 표시되는 텍스트 새로고침
        dropdown.RefreshShownValue();
    }
}
