/*
 * Identifies a component by its owning object's GUID plus a component index, round-tripping
 * through a tab-separated text form that ToString writes and Parse reads back.
 */
using UnityEngine;
using System;

public class EZReferenceID {
    

    public int componentIndex;
    public Guid objGUID = Guid.Empty;

    public EZReferenceID() {}

    public EZReferenceID(string s) {
        Parse(s);
    }

    public EZReferenceID(Guid guid, int compIdx) {
        objGUID = guid;
        componentIndex = compIdx;
    }

    public override string ToString() {
        return objGUID.ToString("N") + "\t" + componentIndex.ToString();
    }
    public void Parse(string s) {
        string[] ss = s.Split(new char[] { '\t' });
        // Input without a tab leaves both fields unchanged.
        if (ss.Length < 2) return;
        objGUID = new Guid(ss[0]);
        componentIndex = int.Parse(ss[1]);
    }
}
