/*
 * Checks how the driver tracks masters and nodes, servo power and status reads, with each test
 * starting from the Bench setup. The assertions fix which status code each call returns for good
 * and bad arguments, including which check wins when several arguments are bad.
 */
using System;
using Xunit;
using static CPMotor_DotNET.CPMotor;

namespace CPMotor_DotNET.Tests
{
    public class DriverTests : Bench
    {
        [Fact]
        public void DriverVersion()
        {
            UInt16 ver = 0;
            Ok(CPMotor_DLLVersion(ref ver));
            Assert.Equal(0x0100, ver);
        }

        [Fact]
        public void MasterModule()
        {
            Ok(CPMotor_InitMaster(MASTERMODULE.MASTER_MODULE_I8123W, 15, BAUDRATE.CANBaud_1M));
            // A second InitMaster on an active master ID returns CPM_ActiveError, even with
            // another module and baud rate. The first setup keeps working, as the AddMotor that
            // follows shows.
            Assert.Equal(CPM_ActiveError, CPMotor_InitMaster(MASTERMODULE.MASTER_MODULE_I7565CPM, 15, BAUDRATE.CANBaud_10K));
            Ok(CPMotor_AddMotor(15, 1, 0, 100, MOTOR_MANUFACTURER.Manufact_GeneralMotor));
            Ok(CPMotor_ShutdownMaster(15));
            Assert.Equal(CPM_MasterNotInit, CPMotor_ShutdownMaster(15));
            Ok(CPMotor_InitMaster(MASTERMODULE.MASTER_MODULE_I8123W, 15, BAUDRATE.CANBaud_1M));
            // Shutting down dropped node 1, so after re-initializing, InitMotor no longer finds
            // it.
            Assert.Equal(CPM_NodeErr, CPMotor_InitMotor(15, 1, 10));
            Ok(CPMotor_ShutdownMaster(15));
        }

        [Fact]
        public void DriveNodes()
        {
            // Node 127 is the highest ID accepted; NodeChecks shows that 0 and 128 are refused.
            Ok(CPMotor_AddMotor(M, 127, 0, 100, MOTOR_MANUFACTURER.Manufact_Festo_Motor));
            Ok(CPMotor_InitMotor(M, 127, 10));
            Ok(CPMotor_Servo_ON_OFF(M, 127, 1));
            Ok(CPMotor_CloseMotor(M, 127));
            Assert.Equal(CPM_NodeErr, CPMotor_InitMotor(M, 127, 10));
        }

        [Fact]
        public void ServoPower()
        {
            byte on = 0;
            Ok(CPMotor_IsServoON(M, 1, ref on));
            Assert.Equal(1, on);
            Ok(CPMotor_Servo_ON_OFF(M, 1, 0));
            Ok(CPMotor_IsServoON(M, 1, ref on));
            Assert.Equal(0, on);
            Ok(CPMotor_Servo_ON_OFF(M, 1, 1));
            Ok(CPMotor_PV_MotionMove(M, 1, 100, 800, 100));
            // Resetting a node that is moving at velocity 800 leaves its servo off and its
            // velocity at 0.
            Ok(CPMotor_Servo_Reset(M, 1, 0));
            Ok(CPMotor_IsServoON(M, 1, ref on));
            Assert.Equal(0, on);
            Assert.Equal(0, Velocity(1));
        }

        [Fact]
        public void DriveStatus()
        {
            // Each output starts at a value other than the expected one, so passing proves
            // MotorStatus wrote all five.
            byte mode = 9, ready = 0, fault = 9, warning = 9, done = 0;
            UInt16 statusWord = 0;
            UInt32 doStatus = 0;
            Ok(CPMotor_MotorStatus(M, 2, ref mode, ref ready, ref fault, ref warning, ref done, ref statusWord));
            Assert.Equal(new byte[] { 0, 1, 0, 0, 1 }, new[] { mode, ready, fault, warning, done });
            // An idle node reads 0x0407 here with DO status 0x7, while StatusWhileMoving expects
            // 0x0007 and 0x3 during a velocity move.
            Assert.Equal(0x0407, statusWord);
            Ok(CPMotor_ServoDOStatus(M, 2, ref doStatus));
            Assert.Equal(0x7u, doStatus);
        }

        [Fact]
        public void MasterChecksComeFirst()
        {
            Assert.Equal(CPMotor_MasterModuleError, CPMotor_InitMaster(0, 1, BAUDRATE.CANBaud_500K));
            // The cast gives an out-of-range baud rate; with a valid module this is reported as
            // CPM_ConfigErr.
            Assert.Equal(CPM_ConfigErr, CPMotor_InitMaster(MASTERMODULE.MASTER_MODULE_I7565CPM, 1, (BAUDRATE)8));
            Assert.Equal(CPM_MasterIDErr, CPMotor_InitMaster(MASTERMODULE.MASTER_MODULE_I7565CPM, 16, BAUDRATE.CANBaud_500K));
            // Master ID 16 is refused before any node check, even by InitMotor.
            Assert.Equal(CPM_MasterIDErr, CPMotor_InitMotor(16, 1, 10));
            Assert.Equal(CPM_MasterNotInit, CPMotor_AddMotor(1, 1, 0, 100, MOTOR_MANUFACTURER.Manufact_GeneralMotor));
            Assert.Equal(CPM_MasterNotInit, CPMotor_ResetAlarm(1, 0));
        }

        [Fact]
        public void NodeChecks()
        {
            Assert.Equal(CPM_NodeExist, CPMotor_AddMotor(M, 1, 0, 100, MOTOR_MANUFACTURER.Manufact_GeneralMotor));
            Assert.Equal(CPM_NodeErr, CPMotor_AddMotor(M, 0, 0, 100, MOTOR_MANUFACTURER.Manufact_GeneralMotor));
            Assert.Equal(CPM_NodeErr, CPMotor_AddMotor(M, 128, 0, 100, MOTOR_MANUFACTURER.Manufact_GeneralMotor));
            Assert.Equal(CPMotor_ManufacturerNotSupport, CPMotor_AddMotor(M, 3, 0, 100, (MOTOR_MANUFACTURER)5));
            // The refused AddMotor recorded nothing, so node 3 is still unknown.
            Assert.Equal(CPM_NodeErr, CPMotor_InitMotor(M, 3, 10));
            Ok(CPMotor_AddMotor(M, 3, 0, 100, MOTOR_MANUFACTURER.Manufact_SANYO_R2_Motor));
            // A node that is added but not initialized cannot be switched on.
            Assert.Equal(CPM_StatusErr, CPMotor_Servo_ON_OFF(M, 3, 1));
        }
    }
}
