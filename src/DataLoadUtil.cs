using UnityEngine;
#if UNITY_EDITOR
using System;
using UnityEditor;
#endif

public delegate void DataloadCallback(ExternalData ed, UnityEngine.Object asset);
