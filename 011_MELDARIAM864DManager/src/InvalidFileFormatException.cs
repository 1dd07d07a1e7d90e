/*
 * Exception type derived from SystemException that carries only a message text.
 */
using System;

namespace MELDARIA.M864D.Manager
{
    public class InvalidFileFormatException : SystemException
    {
        public InvalidFileFormatException(string message) 
            :base(message)
        {
        }
    }
}
