/*
 * Holds GameObjects and returns one by index or at random, giving null for an out-of-range index,
 * which includes any random pick from an empty array.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class RandomFactory  
{
    public GameObject[] Objects;


    public GameObject Get(int i)
    {
        if (i>=0 && i<Objects.Length)
        {
            return Objects[i];
        }
        return null;
    }

    public GameObject GetRandom()
    {
        return Get(UnityEngine.Random.Range(0, Objects.Length));
    }


}
