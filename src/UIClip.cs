/*
 * Binds a Unity component to a Scaleform display object and exposes its visibility, position and
 * current frame. Start waits on a coroutine that polls the broker until the named movie exists and
 * its value dictionary has the needed key, then either takes the stored clip or attaches a new
 * instance under a parent clip. Once loading ends, defaultShow is applied through the visible
 * setter, which routes to OnEnable or OnDisable. Every accessor does nothing or returns a fallback
 * while flashclip is null, and OnDestroy detaches the clip and clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Scaleform.GFx;




public class UIClip : MonoBehaviour {
    public string flashFileName = string.Empty;
    public string parentClipName = string.Empty;
    public string flashClipName = string.Empty;
    public bool attachClip;
    public Value flashclip;
    /// <summary>
    /// Scratch values reused by every position write and read respectively; OnDestroy sets both to
    /// null.
    /// </summary>
    private Value valueForSet = new Value();
    private Value valueForGet = new Value();
    public bool defaultShow;
    public int depth = 1;
    protected IEnumerator Start()
    {
        // Loading runs only when both the file and clip names are set; otherwise flashclip stays
        // whatever InitClip assigned, possibly null.
        if (!string.Empty.Equals(flashFileName) && !string.Empty.Equals(flashClipName))
        {
            yield return StartCoroutine(LoadFlashClip());
        }

        visible = defaultShow;
    }

    private IEnumerator LoadFlashClip()
    {
        Movie swfToLoad = null;
        while (swfToLoad == null)
        {
            swfToLoad = SWF_UI_Broker.GetInstance.GetSWFMovie(flashFileName);
            yield return new WaitForSeconds(0.1f);
        }

        // In attach mode the parent clip must be registered first, since the new instance is
        // created under it; neither wait has a time limit.
        string commonStrPath = this.attachClip ? parentClipName : flashClipName;

        while (!swfToLoad.valueDictionary.ContainsKey(commonStrPath))
        {
            yield return new WaitForSeconds(0.1f);
        }
       
        if (attachClip)
        {
            flashclip = new Scaleform.GFx.Value();
            Value parnetClip = swfToLoad.valueDictionary[parentClipName];
            // The instance name is the symbol name plus inst, so symbol Btn becomes Btninst,
            // placed at depth.
            parnetClip.AttachMovie(ref flashclip, flashClipName, flashClipName + "inst", depth);
        }
        else 
        {
            flashclip = swfToLoad.valueDictionary[flashClipName];
        }
        
        if (flashclip != null)
        {
            valueForSet.MovieId = flashclip.MovieId;
        }
    }

    public virtual void InitClip(Value clip)
    {
        this.flashclip = clip;
    }

    /// <summary>
    /// Write-only; OnEnable and OnDisable are also Unity messages, so enabling or disabling the
    /// component has the same effect on the clip.
    /// </summary>
    public bool visible
    {
        set {
            if (value) { OnEnable(); }
            else { OnDisable(); }
        }
     }

    protected virtual void OnEnable()
    {
        if (flashclip == null)
            return;
        flashclip.visible = true;
    }

    protected virtual void OnDisable()
    {
        if (flashclip == null) return;

        flashclip.visible = false;
    }

    public int GetCurrentFrame() {
        if (this.flashclip == null) return -1;
        return flashclip.GetMember("currentFrame").GetInt();
    }



    public virtual void OnDestroy() {
        if (flashclip != null)
        {
            if (flashclip.GetType() != Value.ValueType.TYPE_NULL)
            {
                flashclip.RemoveMovieAS3(flashclip);
            }

            Value parent = flashclip.GetMember("parent");
            if (parent != null)
            {
                if (parent.GetType() != Value.ValueType.TYPE_NULL)
                {
                    parent.RemoveMovieAS3(flashclip);
                }
            }
        }
        if (valueForGet != null)
            valueForGet = null;
        if (valueForSet != null)
            valueForSet = null;

        this.RemoveClip();
    }

    public Vector3 position {
        get {
            if (flashclip == null) return Vector3.zero;
            return new Vector3(
                (float)flashclip.GetMember("x", ref valueForGet,0).GetNumber(),
                (float)flashclip.GetMember("y", ref valueForGet,0).GetNumber(),
                (float)flashclip.GetMember("z", ref valueForGet,0).GetNumber()
            );
        }
        set
        {
            if (flashclip == null) return;
            flashclip.SetMember("x", value.x ,ref valueForSet);
            flashclip.SetMember("y", value.y ,ref valueForSet);
            flashclip.SetMember("z", value.z ,ref valueForSet);
        }
    }

    public void RemoveClip() {
        if (flashclip == null) return;

        flashclip.ClearElements();
        flashclip = null;
    }
}
