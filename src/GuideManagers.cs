/*
 * Singleton that loads every guide step from the GuideAndroid resource into a list that
 * GuideDialog searches by Index.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using SingleInstance;
using Newtonsoft.Json;

public class GuideManagers : SingleInstance<GuideManagers>
{

    #region Serializable Fields

    #region m_GuideData

    List<GuideData> m_GuideData;
    public List<GuideData> GuideData { get { return this.m_GuideData; } }

    #endregion m_GuideData

    #endregion Serializable Fields

    #region  Public

    public GuideManagers()
    {
        m_GuideData = new List<GuideData>();
    }

    public void Init()
    {
        // Clearing first lets Init run again without duplicating steps.
        m_GuideData.Clear();
        string jsonDataAndroid = Resources.Load("GuideAndroid").ToString();
        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the XML are not fetched.
        doc.XmlResolver = null;
        doc.LoadXml(jsonDataAndroid);
        var strs = doc.DocumentElement;
        for (var i = 0; i < strs.ChildNodes.Count; i++)
        {
            // Each root child must be an element, because the cast throws on anything else, such
            // as a comment.
            m_GuideData.Add(new GuideData((XmlElement)strs.ChildNodes[i]));
        }
    }
    #endregion //Public

}
