/*
 * Holds a generic list filled from the constructor's arguments.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestDatas<T> {
    public List<T> lists = new List<T>();

    public TestDatas(params T[] objects){
        this.lists.AddRange(objects);
    }
};
