/*
 * Holds a user name and password. Equals and GetHashCode look only at the user name, so two
 * entries for one user are equal whatever their passwords.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class Log
{

    public string user;
    public string password;

    public Log(string u, string p)
    {
        user = u;
        password = p;
    }

    public Log()
    {

    }

    public override int GetHashCode()
    {
        return user.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        Log other = (Log)obj;
        if (other.user.Equals(user))
        {
            return true;
        }
        return false;
    }

}
