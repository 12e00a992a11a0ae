using System;
using Xunit;
using static CPMotor_DotNET.CPMotor;

// The driver stand-in keeps one state per process, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CPMotor_DotNET.Tests
{
    /// <summary>
    /// Each test starts on master M with drives 1 and 2 added, servo ready and servo on; the
    /// master is shut down after it.
    /// </summary>
    public abstract class Bench : IDisposable
    {
        protected const byte M = 0;

        protected Bench()
        {
            Ok(CPMotor_InitMaster(MASTERMODULE.MASTER_MODULE_PISOCPM100U, M, BAUDRATE.CANBaud_500K));
            for (byte node = 1; node <= 2; node++)
            {
                Ok(CPMotor_AddMotor(M, node, 0, 100, MOTOR_MANUFACTURER.Manufact_Delta_A2_Motor));
                Ok(CPMotor_InitMotor(M, node, 10));
                Ok(CPMotor_Servo_ON_OFF(M, node, 1));
            }
        }

        public void Dispose()
        {
            CPMotor_ShutdownMaster(M);
        }

        protected static void Ok(UInt16 status)
        {
            Assert.Equal(CPM_NoError, status);
        }

        protected static Int32 Position(byte node)
        {
            Int32 position = 0;
            Ok(CPMotor_PP_CurrentPosition(M, node, ref position));
            return position;
        }

        protected static Int32 Velocity(byte node)
        {
            Int32 velocity = 0;
            Ok(CPMotor_PV_CurrentVelocity(M, node, ref velocity));
            return velocity;
        }

        protected static byte Mode(byte node)
        {
            byte mode = 0, ready = 0, fault = 0, warning = 0, done = 0;
            UInt16 statusWord = 0;
            Ok(CPMotor_MotorStatus(M, node, ref mode, ref ready, ref fault, ref warning, ref done, ref statusWord));
            return mode;
        }
    }
}
