/*
 * Flags enum where GameAndActor (3) equals Game (1) combined with Actor (2).
 */
using System;

[Flags]
public enum PropertyTypeFlag : byte
{
    Actor = 2,
    Game = 1,
    GameAndActor = 3,
    None = 0
}
