/*
 * Serializable holder for three strings: name, game and cdn.
 */
using System;
using UnityEngine;

[Serializable]
public class Server_Info
{
    public string           name;
    public string           game;
    public string           cdn;
}
