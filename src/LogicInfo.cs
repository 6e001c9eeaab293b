/*
 * Serializable holder for one sprite and two sprite lists, editable in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class LogicInfo  {

    public Sprite vertical;
    public List<Sprite> horizontalList;
    public List<Sprite> resultList;
}
