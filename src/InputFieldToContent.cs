/*
 * Mirrors a read-only InputField into a sibling Text, turning plain spaces into non-breaking ones
 * on each change. It also sets DXControl.isSelect while the field is selected and clears it on
 * deselect.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.Controls;

public class InputFieldToContent : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public InputField m_inputField;
    public Text m_text;
    //不间断空格
    static readonly string np_breaking_space = "\u00A0";

    void Start()
    {
        m_inputField = GetComponent<InputField>();

        m_inputField.readOnly = true;
        m_inputField.characterLimit = 2000;

        // Searches the parent and all its descendants, so the first Text in hierarchy order is the
        // one used.
        m_text = this.transform.parent.GetComponentInChildren<Text>();

        m_inputField.onValueChanged.AddListener(value =>
        {
            RemoveSpaces();
        });
    }
    /// <summary>
    /// Setting text here fires onValueChanged again, but that second pass finds no plain spaces
    /// left, so the calls stop.
    /// </summary>
    private void RemoveSpaces()
    {
        // 将输入字段中的普通空格替换为 np_breaking_space
        m_inputField.text = m_inputField.text.Replace(" ", np_breaking_space);
        m_text.text = m_inputField.text;
        m_inputField.ActivateInputField();
    }



    // Update is called once per frame
    void Update()
    {
    }

    public void OnSelect(BaseEventData eventData)
    {
        DXControl.isSelect = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        DXControl.isSelect = false;
    }
}
