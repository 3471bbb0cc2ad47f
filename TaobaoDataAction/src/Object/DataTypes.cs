/*
 * Names three kinds of value: number, string or enumeration.
 */
using System;

namespace TaobaoDataAction.Object
{
    public enum DataTypes
    {
        IsNumber,
        IsString,
        IsEnum
    }
}
