/*
 * An attribute that marks methods by its presence alone; its constructor ignores the type
 * argument.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
