/*
 * Holds a shared Random; init must run before randy is read.
 */
using System;

namespace VALLETRA
{
    public static class Utils
    {
        public static Random randy;

        public static void init()
        {
            randy = new Random();
        }

    }
}
