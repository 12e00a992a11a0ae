/*
 * Checks writing and reading drive parameters, and the two user object sets that map drive values
 * into byte blocks. It also covers the refusals for bad lengths, bad entries and an empty block.
 */
using System;
using Xunit;
using static CPMotor_DotNET.CPMotor;

namespace CPMotor_DotNET.Tests
{
    public class ParameterTests : Bench
    {
        [Fact]
        public void DriveParameters()
        {
            byte len = 0;
            UInt32 value = 0;
            Ok(CPMotor_SetKeypad(M, 1, 1, 2, 2, 0x12345678));
            Ok(CPMotor_GetKeypad(M, 1, 1, 2, ref len, ref value));
            Assert.Equal(2, len);
            // Only the low two bytes of the written value come back.
            Assert.Equal(0x5678u, value);
        }

        [Fact]
        public void UserObjects()
        {
            byte len = 0;
            byte[] data = new byte[8];
            Ok(CPMotor_IP_SetUserObject_1(M, 1, 2, new byte[] { 4, 2 }, new UInt16[] { 0x6064, 0x6041 }, new byte[] { 0, 0 }));
            Ok(CPMotor_IP_SetUserObject_2(M, 1, 2, new byte[] { 4, 1 }, new UInt16[] { 0x6081, 0x6061 }, new byte[] { 0, 0 }));
            Ok(CPMotor_PP_MotionMove(M, 1, 0, 1, 0x01020304, 100, 1000, 100));
            Ok(CPMotor_PV_MotionMove(M, 1, 100, -2, 100));
            Ok(CPMotor_PP_SetVelocity(M, 1, 100, 0x0A0B, 100));
            Ok(CPMotor_IP_GetUserData_1(M, 1, ref len, data));
            Assert.Equal(6, len);
            // Block 1 holds the 4-byte position 0x01020304 low byte first, then a 2-byte object
            // reading 7, so 6 bytes in all.
            Assert.Equal(new byte[] { 4, 3, 2, 1, 7, 0 }, data[..6]);
            Ok(CPMotor_IP_GetUserData_2(M, 1, ref len, data));
            Assert.Equal(5, len);
            // Block 2 holds 0x0A0B as four bytes, low byte first, then one byte of 3, the mode
            // ProfileVelocity reads after a PV move.
            Assert.Equal(new byte[] { 0x0B, 0x0A, 0, 0, 3 }, data[..5]);
        }

        [Fact]
        public void KeypadChecks()
        {
            byte len = 0;
            UInt32 value = 0;
            Assert.Equal(CPM_MT_KeypadDataLenErr, CPMotor_SetKeypad(M, 1, 1, 3, 3, 7));
            // Reading that parameter back fails as well.
            Assert.Equal(CPM_MT_GetParameterErr, CPMotor_GetKeypad(M, 1, 1, 3, ref len, ref value));
        }

        [Fact]
        public void UserObjectChecks()
        {
            byte len = 0;
            byte[] data = new byte[8];
            // The three objects need 4 + 4 + 2 = 10 bytes, and the set is refused.
            Assert.Equal(CPM_PDOLenErr, CPMotor_SetUserObject_1(M, 1, 3, new byte[] { 4, 4, 2 }, new UInt16[] { 0x6064, 0x606C, 0x6077 }, new byte[] { 0, 0, 0 }));
            Assert.Equal(CPM_PDOEntryErr, CPMotor_SetUserObject_1(M, 1, 1, new byte[] { 2 }, new UInt16[] { 0x6040 }, new byte[] { 0 }));
            // The refused mappings left block 1 empty.
            Assert.Equal(CPM_DataEmpty, CPMotor_GetUserData_1(M, 1, ref len, data));
            Ok(CPMotor_SetUserObject_2(M, 1, 1, new byte[] { 2 }, new UInt16[] { 0x603F }, new byte[] { 0 }));
            // A count of 0 with empty arrays clears block 2, so reading it returns CPM_DataEmpty.
            Ok(CPMotor_SetUserObject_2(M, 1, 0, new byte[0], new UInt16[0], new byte[0]));
            Assert.Equal(CPM_DataEmpty, CPMotor_GetUserData_2(M, 1, ref len, data));
        }
    }
}
