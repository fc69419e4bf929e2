/*
 * Base for response data, with a helper that turns received item lists into an ArrayList.
 */
using System.Collections;
using Obravel.Logger;

public abstract class AbstractResponseData
{
    protected AbstractResponseData()
    {
    }

    protected static ArrayList ProcessReceivedItems(object value)
    {
        if (value is ArrayList)
        {
            return (ArrayList)value;
        }
        // Arrays whose elements are not reference types fail the cast, and null input throws at
        // GetType.
        if (value.GetType().IsArray)
        {
            return new ArrayList((object[])value);
        }
        Log.e("Incorrect game item list: " + value.GetType());
        return new ArrayList();
    }
}
