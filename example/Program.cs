/*
 * Runs one axis through a whole session. It brings up master 0, then adds, initializes and powers
 * on node 1. It makes a profile-position move and a jog, reading the position after each, then
 * reads the drive's status and shuts the master down. Each status is printed but not checked, so a
 * failed step does not stop the rest.
 */
using System;
using CPMotor_DotNET;

namespace CPMotor_Example
{
    /// <summary>
    /// Starts a master, switches one drive on, moves it and reads it back, printing each call's
    /// returned status beside the values read.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            byte ModuleID = 0;
            byte Node = 1;
            Int32 Position = 0;
            byte CurrMode = 0, IsServoReady = 0, IsFault = 0, IsWarning = 0, IsDone = 0;
            UInt16 StatusWord = 0;

            Console.WriteLine("InitMaster: " + CPMotor.CPMotor_InitMaster(CPMotor.MASTERMODULE.MASTER_MODULE_PISOCPM100U, ModuleID, CPMotor.BAUDRATE.CANBaud_500K));
            // A node can be added only to an initialized master. The tests show that servo-on for
            // a node that is added but not initialized returns CPM_StatusErr.
            Console.WriteLine("AddMotor: " + CPMotor.CPMotor_AddMotor(ModuleID, Node, 0, 100, CPMotor.MOTOR_MANUFACTURER.Manufact_Delta_A2_Motor));
            Console.WriteLine("InitMotor: " + CPMotor.CPMotor_InitMotor(ModuleID, Node, 10));
            Console.WriteLine("Servo_ON_OFF: " + CPMotor.CPMotor_Servo_ON_OFF(ModuleID, Node, 1));

            // Starting from 0, the matching tests read 20000 after this move and 19300 after the
            // following jog of -700.
            Console.WriteLine("PP_MotionMove: " + CPMotor.CPMotor_PP_MotionMove(ModuleID, Node, 0, 1, 20000, 1000, 5000, 1000));
            UInt16 Ret = CPMotor.CPMotor_PP_CurrentPosition(ModuleID, Node, ref Position);
            Console.WriteLine("PP_CurrentPosition: " + Ret + ", position " + Position);

            Console.WriteLine("PP_JOGMove: " + CPMotor.CPMotor_PP_JOGMove(ModuleID, Node, -700, 1000, 2000, 1000));
            Ret = CPMotor.CPMotor_PP_CurrentPosition(ModuleID, Node, ref Position);
            Console.WriteLine("PP_CurrentPosition: " + Ret + ", position " + Position);

            Ret = CPMotor.CPMotor_MotorStatus(ModuleID, Node, ref CurrMode, ref IsServoReady, ref IsFault, ref IsWarning, ref IsDone, ref StatusWord);
            // X4 pads the status word to four hex digits, so a word of 7 prints as 0x0007.
            Console.WriteLine("MotorStatus: " + Ret + ", mode " + CurrMode + ", servo ready " + IsServoReady + ", fault " + IsFault
                + ", warning " + IsWarning + ", done " + IsDone + ", status word 0x" + StatusWord.ToString("X4"));

            Console.WriteLine("ShutdownMaster: " + CPMotor.CPMotor_ShutdownMaster(ModuleID));
        }
    }
}
