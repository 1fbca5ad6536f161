/*
 * Signals that the user chose Cancel in an overwrite prompt while copying or moving.
 */
using System;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    class CopyCancelledException : Exception
    {

    }
}
