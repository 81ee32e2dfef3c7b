/*
 * Declares Musician as a Singleton of its own type, adding no members.
 */
using UnityEngine;

public class Musician : Singleton<Musician> { }
