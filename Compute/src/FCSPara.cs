using System;
using System.Collections.Generic;
using System.Text;
using Compute;

namespace Compute
{
/// <summary>
/// Keeps parsed data-file keywords as raw strings and maps them to engine enums.
/// </summary>
public class FCSPara
{
    static string DataType_I = "I";
    static string DataType_F = "F";
    static string DataType_D = "D";
    static string DataType_A = "A";
    static string Mode_U = "U";
    static string Mode_C = "C";
    static string Mode_L = "L";
    static string Order_Positive = "1,2,3,4";
    static string Order_Reverse = "4,3,2,1";

    string m_Mode;
    string m_DataType;
    string m_Order;
    Int32 m_Par;
    Int32 m_PnB;
    Int32 m_Place;

    UInt64 m_DataStartPosition;
    UInt64 m_DataEndPosition;

    FCSIntParFormat m_IntParFormat;

    public FCSPara()
    {
        m_IntParFormat = null;
    }


    public string Mode
    {
        get
        {
            return m_Mode;
        }
        set
        {
            m_Mode = value;
        }
    }

    public string DataType
    {
        get
        {
            return m_DataType;
        }
        set
        {
            m_DataType = value;
        }
    }
    public string Order
    {
        get
        {
            return m_Order;
        }
        set
        {
            m_Order = value;
        }
    }
    public Int32 Par
    {
        get
        {
            return m_Par;
        }
        set
        {
            m_Par = value;
        }
    }
    public Int32 PnB
    {
        get
        {
            return m_PnB;
        }
        set
        {
            m_PnB = value;
        }
    }

    public Int32 Place
    {
        get
        {
            return m_Place;
        }
        set
        {
            m_Place = value;
        }
    }

    public UInt64 DataStartPos
    {
        get
        {
            return m_DataStartPosition;
        }
        set
        {
            m_DataStartPosition = value;
        }
    }

    public UInt64 DataEndPos
    {
        get
        {
            return m_DataEndPosition;
        }
        set
        {
            m_DataEndPosition = value;
        }
    }

    public FCSIntParFormat IntParFormat
    {
        get
        {
            return m_IntParFormat;
        }
        set
        {
            m_IntParFormat = value;
        }
    }

    /// <summary>
    /// Any mode other than L or U, including null, becomes PlateC.
    /// </summary>
    internal ComputeEngine.Mode GetMode()
    {
        if (m_Mode == Mode_L)
        {
            return ComputeEngine.Mode.List;
        }
        else if (m_Mode == Mode_U)
        {
            return ComputeEngine.Mode.PlateU;
        }
        else
        {
            return ComputeEngine.Mode.PlateC;
        }
    }

    /// <summary>
    /// This hides object.GetType; a value that does not match maps to Unknown.
    /// </summary>
    internal ComputeEngine.DataType GetType()
    {
        if (m_DataType == DataType_F)
        {
            return ComputeEngine.DataType.Float;
        }
        else if (m_DataType == DataType_D)
        {
            return ComputeEngine.DataType.Double;
        }
        else if (m_DataType == DataType_I)
        {
            return ComputeEngine.DataType.Int;
        }
        else if (m_DataType == DataType_A)
        {
            return ComputeEngine.DataType.Ascii;
        }
        else
        {
            return ComputeEngine.DataType.Unknown;
        }
    }

    /// <summary>
    /// The comparison is an exact string match, so spacing differences count as not positive order.
    /// </summary>
    internal bool IsPositiveOrder()
    {
        if (m_Order == Order_Positive)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
}
