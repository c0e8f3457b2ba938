/*
 * Serializable enum of three game modes: Time, Distance and Collect.
 */
using System;

[Serializable]
public enum GameMode
{
    Time,
    Distance,
    Collect
}
