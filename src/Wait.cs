/*
 * Holds one shared one-second wait, which coroutines can yield repeatedly without allocating a new
 * one.
 */
using UnityEngine;

public class Wait
{
    public static readonly WaitForSeconds one = new WaitForSeconds(1f);
}
