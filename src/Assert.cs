/*
 * Runtime checks that throw at once. Null checks raise NullReferenceException, with or without a
 * message. Boolean checks raise UnityException with a fixed text, and any extra message is
 * appended after ". ".
 */
using System;

using UnityEngine;

public static class Assert
{
    public static void IsNotNull(object obj)
    {
        if (obj == null)
        {
            throw new NullReferenceException();
        }
    }
    
    public static void IsNotNull(object obj, string message)
    {
        if (obj == null)
        {
            throw new NullReferenceException(message);
        }
    }
    
    public static void IsTrue(bool val)
    {
        if (!val) {
            throw new UnityException("True value required");
        }
    }
    
    public static void IsTrue(bool val, string message)
    {
        if (!val) {
            throw new UnityException("True value required. " + message);
        }
    }
    
    public static void IsFalse(bool val)
    {
        if (val) {
            throw new UnityException("False value required");
        }
    }
}
