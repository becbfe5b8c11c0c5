/*
 * Reads the ECU's error state over the serial link and turns it into text. It also refreshes the
 * live readouts and percentage charts, and handles small status, dialog, configuration and
 * splitter-menu tasks for the main form. Each error category is fetched in two request/reply
 * exchanges. First a one-byte command whose echo must come back as the first reply byte, with the
 * second byte stored as an eight-bit error mask. Then a second command stores a matching sign
 * mask. The string builders decode those mask fields against text lists, so they give current
 * results only after the matching fetch has succeeded.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ObleZa.WM16MEV
{
  public partial class WM16MEV : System.Windows.Forms.Form
  {
    /// <summary>
    /// Builds one report covering RAM (non-validated) errors and then EEPROM (validated) errors,
    /// each split into input, output and functionality sections. For each section the fetch runs
    /// before the decode, because the decode reads the mask fields the fetch fills. Passing -1 as
    /// the index decodes all eight bits. A failed fetch has already shown its own message box, and
    /// here the section just gets a failure line, so a report string is always returned.
    /// </summary>
    private string GetAllErrors(bool includesign)
    {
      string error = "Errors found in the ECU:\r\n\r\nNon-validated (RAM):\r\n";
      
      error += "Input errors:\r\n";
      // Success needs both the error mask and the sign mask, since the fetch ends by requesting
      // signs. A sign failure therefore reports the whole section as not retrieved, even though
      // the error byte arrived.
      if(GetNonValidatedInputErrors())
        error += GetNonValidatedInputErrorsString(-1, includesign) + "\r\n";
      else
        error +=  "Error retrieving non-validated input errors\r\n\r\n";
      
      error += "Output errors:\r\n";
      if (GetNonValidatedOutputErrors())
        error += GetNonValidatedOutputErrorsString(-1, includesign) + "\r\n";
      else
        error += "Error retrieving non-validated output errors\r\n\r\n";

      error += "Functionality errors:\r\n";
      if (GetNonValidatedFunctionalityErrors())
        error += GetNonValidatedFunctionalityErrorsString(-1, includesign) + "\r\n";
      else
        error += "Error retrieving non-validated functionality errors\r\n\r\n";

      error += "\r\nValidated (EEPROM):\r\n";
      
      error += "Input errors:\r\n";
      if (GetValidatedInputErrors())
        error += GetValidatedInputErrorsString(-1, includesign) + "\r\n";
      else
        error +=  "Error retrieving validated input errors\r\n\r\n";
      
      error += "Output errors:\r\n";
      if (GetValidatedOutputErrors())
        error += GetValidatedOutputErrorsString(-1, includesign) + "\r\n";
      else
        error += "Error retrieving validated output errors\r\n\r\n";

      error += "Functionality errors:\r\n";
      if (GetValidatedFunctionalityErrors())
        error += GetValidatedFunctionalityErrorsString(-1, includesign) + "\r\n";
      else
        error += "Error retrieving validated functionality errors\r\n\r\n";

      return error;
    }

    /// <summary>
    /// Sends command 16 and expects a two-byte reply whose first byte echoes the command; the
    /// second byte becomes the input error mask. On success it goes straight on to the sign fetch
    /// and returns that result, so true means both masks were read.
    /// </summary>
    private bool GetNonValidatedInputErrors()
    {
      // Clearing the shared reply buffer and the mask first means a failed exchange leaves a mask
      // of zero rather than the mask from an earlier read.
      bytes_received = null;
      err_co_inp = 0x00;

      if (!Transmit((byte) 16, false))
      {
        MessageBox.Show("Failed to retrieve non-validated input errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        // A null reply, or a first byte that is not the command echo, both count as failure. The
        // echo check keeps a reply to another command from being read as this mask.
        if (bytes_received == null || bytes_received[0] != 16)
        {
          MessageBox.Show("Failed to retrieve non-validated input errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          err_co_inp = bytes_received[1];
          return GetNonValidatedInputErrorsSign();
        }
      }
    }

    /// <summary>
    /// Decodes the input error mask into one line per set bit, using the bit number as the index
    /// into the error text list, which therefore needs eight entries. An index from 0 to 7 checks
    /// only that bit; anything outside that range checks all eight. With includesign, each reported
    /// error is followed by a tab and the sign text for the same bit. Example: mask 0x05 with index
    /// -1 reports entries 0 and 2.
    /// </summary>
    private string GetNonValidatedInputErrorsString(int startindex, bool includesign)
    {
      string error = "";
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;

      for (int i = startindex; i < finish; i++)
      {
	// (int)Math.Pow(2, i) is the single-bit mask 1, 2, 4 and so on up to 128 for bit i.
	if((err_co_inp & (int) Math.Pow(2.0, (double) i)) > 0x00)
	{
	  error += err_co_va_inp_list[i] + "\r\n";
	  if(includesign)
	    error += "\t" + GetNonValidatedInputErrorsSignString(i);
	}
      }

      // An empty result, whether because the mask is zero or because the one bit asked for is
      // clear, becomes a fixed no-errors line.
      if (error == "")
      error = "no errors found\r\n";
      
      return error;
    }

    /// <summary>
    /// Second half of the input fetch: command 43 with the same echo check. The second reply byte
    /// becomes the sign mask that the sign decoder reads bit by bit.
    /// </summary>
    private bool GetNonValidatedInputErrorsSign()
    {
      bytes_received = null;
      se_co_inp = 0x00;

      if (!Transmit((byte) 43, false))
      {
        MessageBox.Show("Failed to retrieve non-validated input errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 43)
        {
          MessageBox.Show("Failed to retrieve non-validated input errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          se_co_inp = bytes_received[1];
          return true;
        }
      }
    }

    /// <summary>
    /// Turns sign mask bits into text from a list holding two entries per bit, so sixteen in all: a
    /// set bit picks entry 2i and a clear bit picks entry 2i+1. Unlike the error decoder, it writes
    /// a line for every checked bit, set or clear, and never returns the no-errors text. Example:
    /// sign mask 0x04 gives entry 4 for bit 2 and entry 1 for bit 0.
    /// </summary>
    private string GetNonValidatedInputErrorsSignString(int startindex)
    {
      string error = "";
      int temp = -1;
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;
      
      for(int i = startindex; i < finish; i++)
      {
	// The byte cast of the power of two gives the same single-bit mask; temp is non-zero exactly
	// when bit i is set.
	temp = se_co_inp & (byte) Math.Pow(2.0, (double) i);
	if(temp == 0x00)
	{
	  error += se_co_va_inp_list[(i * 2) + 1] + "\r\n";
	}
	else
	{
	  error += se_co_va_inp_list[i * 2] + "\r\n";
	}
      }
      
      return error;
    }

    /// <summary>
    /// Output counterpart of the input fetch: command 17 for the error mask, then command 44 for
    /// the sign mask, with the same echo check and the same reset to zero beforehand.
    /// </summary>
    private bool GetNonValidatedOutputErrors()
    {
      bytes_received = null;
      err_co_out = 0x00;

      if (!Transmit((byte) 17, false))
      {
        MessageBox.Show("Failed to retrieve non-validated output errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 17)
        {
          MessageBox.Show("Failed to retrieve non-validated output errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          err_co_out = bytes_received[1];
          return GetNonValidatedOutputErrorsSign();
        }
      }
    }

    /// <summary>
    /// Same bit-to-line decoding as the input decoder, reading the output error mask and the output
    /// text list.
    /// </summary>
    private string GetNonValidatedOutputErrorsString(int startindex, bool includesign)
    {
      string error = "";
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;

      for (int i = startindex; i < finish; i++)
      {
	if((err_co_out & (int) Math.Pow(2.0, (double) i)) > 0x00)
	{
	  error += err_co_va_out_list[i] + "\r\n";
	  if(includesign)
	    error += "\t" + GetNonValidatedOutputErrorsSignString(i);
	}
      }

      if (error == "")
      error = "no errors found\r\n";
      
      return error;
    }

    /// <summary>
    /// Reads the output sign mask with command 44. A true result here is what lets the output error
    /// fetch report success.
    /// </summary>
    private bool GetNonValidatedOutputErrorsSign()
    {
      bytes_received = null;
      se_co_out = 0x00;

      if (!Transmit((byte) 44, false))
      {
        MessageBox.Show("Failed to retrieve non-validated output errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 44)
        {
          MessageBox.Show("Failed to retrieve non-validated output errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          se_co_out = bytes_received[1];
          return true;
        }
      }
    }

    /// <summary>
    /// Pairs each output sign bit with two list entries: a set bit picks 2i and a clear bit picks
    /// 2i+1.
    /// </summary>
    private string GetNonValidatedOutputErrorsSignString(int startindex)
    {
      string error = "";
      int temp = -1;
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;
      
      for(int i = startindex; i < finish; i++)
      {
	temp = se_co_out & (byte) Math.Pow(2.0, (double) i);
	if(temp == 0x00)
	{
	  error += se_co_va_out_list[(i * 2) + 1] + "\r\n";
	}
	else
	{
	  error += se_co_va_out_list[i * 2] + "\r\n";
	}
      }
      
      return error;
    }

    /// <summary>
    /// Functionality fetch: command 18 for the error mask, then command 45 for the sign mask.
    /// </summary>
    private bool GetNonValidatedFunctionalityErrors()
    {
      bytes_received = null;
      err_co_fun = 0x00;

      if (!Transmit((byte) 18, false))
      {
        MessageBox.Show("Failed to retrieve non-validated functionality errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 18)
        {
          MessageBox.Show("Failed to retrieve non-validated functionality errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          err_co_fun = bytes_received[1];
          return GetNonValidatedFunctionalityErrorsSign();
        }
      }
    }

    /// <summary>
    /// Decodes the functionality error mask with the functionality text list, one line per set bit.
    /// </summary>
    private string GetNonValidatedFunctionalityErrorsString(int startindex, bool includesign)
    {
      string error = "";
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;

      for (int i = startindex; i < finish; i++)
      {
	if((err_co_fun & (int) Math.Pow(2.0, (double) i)) > 0x00)
	{
	  error += err_co_va_fun_list[i] + "\r\n";
	  if(includesign)
	    error += "\t" + GetNonValidatedFunctionalityErrorsSignString(i);
	}
      }

      if (error == "")
      error = "no errors found\r\n";
      
      return error;
    }

    /// <summary>
    /// Reads the functionality sign mask with command 45.
    /// </summary>
    private bool GetNonValidatedFunctionalityErrorsSign()
    {
      bytes_received = null;
      se_co_fun = 0x00;

      if (!Transmit((byte) 45, false))
      {
        MessageBox.Show("Failed to retrieve non-validated functionality errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 45)
        {
          MessageBox.Show("Failed to retrieve non-validated functionality errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          se_co_fun = bytes_received[1];
          return true;
        }
      }
    }

    /// <summary>
    /// Functionality sign decoding with the same two-entries-per-bit layout.
    /// </summary>
    private string GetNonValidatedFunctionalityErrorsSignString(int startindex)
    {
      string error = "";
      int temp = -1;
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;
      
      for(int i = startindex; i < finish; i++)
      {
	temp = se_co_fun & (byte) Math.Pow(2.0, (double) i);
	if(temp == 0x00)
	{
	  error += se_co_va_fun_list[(i * 2) + 1] + "\r\n";
	}
	else
	{
	  error += se_co_va_fun_list[i * 2] + "\r\n";
	}
      }
      
      return error;
    }

    /// <summary>
    /// EEPROM counterpart of the input fetch: command 20 for the error mask, then command 46 for
    /// its sign mask. The results go into separate fields, so the RAM masks read earlier in the
    /// report stay intact.
    /// </summary>
    private bool GetValidatedInputErrors()
    {
      bytes_received = null;
      err_va_inp = 0x00;

      if (!Transmit((byte) 20, false))
      {
        MessageBox.Show("Failed to retrieve validated input errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 20)
        {
          MessageBox.Show("Failed to retrieve validated input errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          err_va_inp = bytes_received[1];
          return GetValidatedInputErrorsSign();
        }
      }
    }

    /// <summary>
    /// Uses the same input text list as the RAM decoder, so one list describes a bit in both
    /// stores; only the mask that is read differs.
    /// </summary>
    private string GetValidatedInputErrorsString(int startindex, bool includesign)
    {
      string error = "";
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;

      for (int i = startindex; i < finish; i++)
      {
	if((err_va_inp & (int) Math.Pow(2.0, (double) i)) > 0x00)
	{
	  error += err_co_va_inp_list[i] + "\r\n";
	  if(includesign)
	    error += "\t" + GetValidatedInputErrorsSignString(i);
	}
      }

      if (error == "")
      error = "no errors found\r\n";
      
      return error;
    }

    /// <summary>
    /// Reads the validated input sign mask with command 46.
    /// </summary>
    private bool GetValidatedInputErrorsSign()
    {
      bytes_received = null;
      se_va_inp = 0x00;

      if (!Transmit((byte) 46, false))
      {
        MessageBox.Show("Failed to retrieve validated input errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 46)
        {
          MessageBox.Show("Failed to retrieve validated input errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          se_va_inp = bytes_received[1];
          return true;
        }
      }
    }

    /// <summary>
    /// Validated input signs share the RAM sign text list and its two-entries-per-bit layout.
    /// </summary>
    private string GetValidatedInputErrorsSignString(int startindex)
    {
      string error = "";
      int temp = -1;
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;
      
      for(int i = startindex; i < finish; i++)
      {
	temp = se_va_inp & (byte) Math.Pow(2.0, (double) i);
	if(temp == 0x00)
	{
	  error += se_co_va_inp_list[(i * 2) + 1] + "\r\n";
	}
	else
	{
	  error += se_co_va_inp_list[i * 2] + "\r\n";
	}
      }
      
      return error;
    }

    /// <summary>
    /// Validated output fetch: command 21, then command 47 for signs.
    /// </summary>
    private bool GetValidatedOutputErrors()
    {
      bytes_received = null;
      err_va_out = 0x00;

      if (!Transmit((byte) 21, false))
      {
        MessageBox.Show("Failed to retrieve validated output errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 21)
        {
          MessageBox.Show("Failed to retrieve validated output errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          err_va_out = bytes_received[1];
          return GetValidatedOutputErrorsSign();
        }
      }
    }

    /// <summary>
    /// Decodes the validated output mask with the shared output text list.
    /// </summary>
    private string GetValidatedOutputErrorsString(int startindex, bool includesign)
    {
      string error = "";
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;

      for (int i = startindex; i < finish; i++)
      {
	if((err_va_out & (int) Math.Pow(2.0, (double) i)) > 0x00)
	{
	  error += err_co_va_out_list[i] + "\r\n";
	  if(includesign)
	    error += "\t" + GetValidatedOutputErrorsSignString(i);
	}
      }

      if (error == "")
	error = "no errors found\r\n";
      
      return error;
    }

    /// <summary>
    /// Reads the validated output sign mask with command 47.
    /// </summary>
    private bool GetValidatedOutputErrorsSign()
    {
      bytes_received = null;
      se_va_out = 0x00;

      if (!Transmit((byte) 47, false))
      {
        MessageBox.Show("Failed to retrieve validated output errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 47)
        {
          MessageBox.Show("Failed to retrieve validated output errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          se_va_out = bytes_received[1];
          return true;
        }
      }
    }

    /// <summary>
    /// Validated output signs use the shared output sign list, with a set bit picking 2i and a
    /// clear bit picking 2i+1.
    /// </summary>
    private string GetValidatedOutputErrorsSignString(int startindex)
    {
      string error = "";
      int temp = -1;
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;
      
      for(int i = startindex; i < finish; i++)
      {
	temp = se_va_out & (byte) Math.Pow(2.0, (double) i);
	if(temp == 0x00)
	{
	  error += se_co_va_out_list[(i * 2) + 1] + "\r\n";
	}
	else
	{
	  error += se_co_va_out_list[i * 2] + "\r\n";
	}
      }
      
      return error;
    }

    /// <summary>
    /// Validated functionality fetch: command 22, then command 48 for signs.
    /// </summary>
    private bool GetValidatedFunctionalityErrors()
    {
      bytes_received = null;
      err_va_fun = 0x00;

      if (!Transmit((byte) 22, false))
      {
        MessageBox.Show("Failed to retrieve validated functionality errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 22)
        {
          MessageBox.Show("Failed to retrieve validated functionality errors", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          err_va_fun = bytes_received[1];
          return GetValidatedFunctionalityErrorsSign();
        }
      }
    }

    /// <summary>
    /// Decodes the validated functionality mask with the shared functionality text list.
    /// </summary>
    private string GetValidatedFunctionalityErrorsString(int startindex, bool includesign)
    {
      string error = "";
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;

      for (int i = startindex; i < finish; i++)
      {
	if((err_va_fun & (int) Math.Pow(2.0, (double) i)) > 0x00)
	{
	  error += err_co_va_fun_list[i] + "\r\n";
	  if(includesign)
	    error += "\t" + GetValidatedFunctionalityErrorsSignString(i);
	}
      }

      if (error == "")
	error = "no errors found\r\n";
      
      return error;
    }

    /// <summary>
    /// Reads the validated functionality sign mask with command 48.
    /// </summary>
    private bool GetValidatedFunctionalityErrorsSign()
    {
      bytes_received = null;
      se_va_fun = 0x00;

      if (!Transmit((byte) 48, false))
      {
        MessageBox.Show("Failed to retrieve validated functionality errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
        return false;
      }
      else
      {
        bytes_received = Receive(2, cPID_receive_timeout);

        if (bytes_received == null || bytes_received[0] != 48)
        {
          MessageBox.Show("Failed to retrieve validated functionality errors signs", "Error", System.Windows.Forms.MessageBoxButtons.OK);
          return false;
        }
        else
        {
          se_va_fun = bytes_received[1];
          return true;
        }
      }
    }

    /// <summary>
    /// Validated functionality signs use the shared functionality sign list and the same
    /// two-entries-per-bit layout.
    /// </summary>
    private string GetValidatedFunctionalityErrorsSignString(int startindex)
    {
      string error = "";
      int temp = -1;
      int finish;

      if(startindex < 0 || startindex > 7)
      {
        startindex = 0;
        finish = 8;
      }
      else
	finish = startindex + 1;
      
      for(int i = startindex; i < finish; i++)
      {
	temp = se_va_fun & (byte) Math.Pow(2.0, (double) i);
	if(temp == 0x00)
	{
	  error += se_co_va_fun_list[(i * 2) + 1] + "\r\n";
	}
	else
	{
	  error += se_co_va_fun_list[i * 2] + "\r\n";
	}
      }
      
      return error;
    }

    /// <summary>
    /// Loop that runs until form_closing is set, copying the latest readings into the text boxes.
    /// Invoke blocks this thread until the UI thread has finished the pass, so passes never
    /// overlap. Any exception, such as one from Invoke once the form's handle is gone, is traced
    /// and the loop carries on, skipping that pass's pause.
    /// </summary>
    private void UpdateValues()
    {
      Trace.WriteLine("Update values start");

      while (!form_closing)
      {
        try
        {
          if (master_poll_enable)
            // Each pass runs on the UI thread, as each cross-thread Text set does on Windows: under
            // Mono a text box set from this thread measures its text beside the UI thread's painting
            // and corrupts memory.
            Invoke((MethodInvoker)delegate
          {
            // The flag is checked again before every box because polling can be turned off while
            // the pass is queued or running. Once it is off, the remaining boxes keep their last
            // text.
            if (master_poll_enable)
              tbBatteryVoltage.Text = battery_voltage.ToString("F2") + "Vdc";
						// Character 176 is the degree sign.
						if (master_poll_enable)
							tbThrottleAngle.Text = throttle_angle.ToString("F2") + Convert.ToChar(176);
						if (master_poll_enable)
							tbMAP.Text = manifold_absolute_pressure.ToString("F2") + "mmHg";
						// Temperatures show Celsius and then, after a tab, Fahrenheit. For
						// example, a reading of 20 shows 20.00 followed by 68.00.
						if (master_poll_enable)
							tbAirTemp.Text = air_temp.ToString("F2") + Convert.ToChar(176) + "C\t" + CelsiusToFahrenheit(air_temp).ToString("F2") + Convert.ToChar(176) + "F";
						if (master_poll_enable)
							tbWaterTemp.Text = water_temp.ToString("F2") + Convert.ToChar(176) + "C\t" + CelsiusToFahrenheit(water_temp).ToString("F2") + Convert.ToChar(176) + "F";
						// F0 rounds the trimmer position to a whole number.
						if (master_poll_enable)
							tbTrimmerPos.Text = trimmer_position.ToString("F0");
						if (master_poll_enable)
							tbRPM.Text = rpm.ToString("F2");
						if (master_poll_enable)
							tbHorizontalInjectorDuration.Text = horizontal_injector_duration.ToString("F2") + "ms";
						if (master_poll_enable)
							tbIgnitionAdvance.Text = horizontal_ignition_advance.ToString("F2") + Convert.ToChar(176);
						// Trim, enrichment and injection timing values are shown as two hex
						// digits; for example, 10 shows as 0A.
						if (master_poll_enable)
							tbFuelTrim.Text = fuel_trim.ToString("X2");
						if (master_poll_enable)
							tbFuelTrimPowerOn.Text = fuel_trim_power_on.ToString("X2");
						if (master_poll_enable)
							tbStartEnrichment.Text = start_enrichment.ToString("X2");
            if (master_poll_enable)
              tbHorizontalInjectionTiming.Text = horizontalinjectiontiming.ToString("X2");
						if (master_poll_enable)
							tbVerticalInjectorDuration.Text = vertical_injector_duration.ToString("F2") + "ms";
          });
          // A short pause between passes leaves the UI thread time for its own work.
          System.Threading.Thread.Sleep(5);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("Update values exception: " + ex.Message);
        }
      }
      Trace.WriteLine("Update values stop");
    }

    /// <summary>
    /// Converts the battery reading to a percentage of max_battery_voltage, clamps it to 0..100 and
    /// feeds it to its chart. It does nothing while polling is off or high-speed logging is active.
    /// Example: 12 against a maximum of 16 gives 75, and 18 would be held at 100.
    /// </summary>
    private void UpdateBatteryVoltagePC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }
      pc_battery_voltage = (battery_voltage / max_battery_voltage) * 100;
      if (pc_battery_voltage > 100)
        pc_battery_voltage = 100;
      else if (pc_battery_voltage < 0)
        pc_battery_voltage = 0;

      pcBatteryVoltage.AddValue((decimal)pc_battery_voltage);
    }

    private void UpdateThrottleAnglePC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }

      // Same clamped percentage for throttle angle; for example, 45 against a maximum of 90 plots
      // 50.
      pc_throttle_angle = (throttle_angle / max_throttle_angle) * 100;
      if (pc_throttle_angle > 100)
        pc_throttle_angle = 100;
      else if (pc_throttle_angle < 0)
        pc_throttle_angle = 0;

      pcThrottleAngle.AddValue((decimal)pc_throttle_angle);
    }

    private void UpdateMAPPC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }

      // MAP as a clamped percentage of max_MAP.
      pc_manifold_absolute_pressure = (manifold_absolute_pressure / max_MAP) * 100;
      if (pc_manifold_absolute_pressure > 100)
        pc_manifold_absolute_pressure = 100;
      else if (pc_manifold_absolute_pressure < 0)
        pc_manifold_absolute_pressure = 0;

      pcMAP.AddValue((decimal)pc_manifold_absolute_pressure);
    }

    private void UpdateAirTempPC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }
      
      // Air temperature is scaled in Celsius, so a reading below zero plots as 0.
      pc_air_temp = (air_temp / max_air_temp) * 100;
      if (pc_air_temp > 100)
        pc_air_temp = 100;
      else if (pc_air_temp < 0)
        pc_air_temp = 0;

      pcAirTemp.AddValue((decimal)pc_air_temp);
    }

    private void UpdateWaterTempPC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }

      // Water temperature as a clamped percentage of max_water_temp.
      pc_water_temp = (water_temp / max_water_temp) * 100;
      if (pc_water_temp > 100)
        pc_water_temp = 100;
      else if (pc_water_temp < 0)
        pc_water_temp = 0;

      pcWaterTemp.AddValue((decimal)pc_water_temp);
    }

    private void UpdateRPMPC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }
      
      // RPM percentage: 3000 against a maximum of 6000 plots 50, and any reading above the maximum
      // plots 100.
      pc_rpm = (rpm / max_rpm) * 100;
      if (pc_rpm > 100)
        pc_rpm = 100;
      else if (pc_rpm < 0)
        pc_rpm = 0;

      pcRPM.AddValue((decimal)pc_rpm);
    }

    private void UpdateInjectorDurationPC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }
      // Only the horizontal injector duration is charted here, scaled by max_injector_duration.
      pc_horizontal_injector_duration = (horizontal_injector_duration / max_injector_duration) * 100;
      if (pc_horizontal_injector_duration > 100)
        pc_horizontal_injector_duration = 100;
      else if (pc_horizontal_injector_duration < 0)
        pc_horizontal_injector_duration = 0;

      pcHorizontalInjectorDuration.AddValue((decimal)pc_horizontal_injector_duration);
    }

    private void UpdateIgnitionAdvancePC()
    {
      if (!master_poll_enable || highspeeddataloggingactive)
      {
        return;
      }
      
      // Ignition advance percentage; a negative advance clamps to 0.
      pc_horizontal_ignition_advance = (horizontal_ignition_advance / max_ignition_advance) * 100;
      if (pc_horizontal_ignition_advance > 100)
        pc_horizontal_ignition_advance = 100;
      else if (pc_horizontal_ignition_advance < 0)
        pc_horizontal_ignition_advance = 0;

      pcIgnitionAdvance.AddValue((decimal)pc_horizontal_ignition_advance);
    }

    /// <summary>
    /// Relabels each chart's group box with the chart's Tag text plus its current maximum and unit.
    /// It then sets each chart's Scaling to that same maximum, which is also the divisor the
    /// percentage methods use. The casts require each Tag to hold a string or null.
    /// </summary>
    private void UpdatePCMaxValues()
    {
      gbAirTempGraph.Text = (string) pcAirTemp.Tag + " (Max " + max_air_temp.ToString("F2") + Convert.ToChar(176) + "C)";
      gbWaterTempGraph.Text = (string) pcWaterTemp.Tag + " (Max " + max_water_temp.ToString("F2") + Convert.ToChar(176) + "C)";
      gbBatteryVoltageGraph.Text = (string) pcBatteryVoltage.Tag + " (Max " + max_battery_voltage.ToString("F2") + "Vdc)";
      gbIgnitionAdvanceGraph.Text = (string) pcIgnitionAdvance.Tag + " (Max " + max_ignition_advance.ToString("F2") + Convert.ToChar(176) + ")";
      gbHorizontalInjectorDuationGraph.Text = (string) pcHorizontalInjectorDuration.Tag + " (Max " + max_injector_duration.ToString("F2") + "ms)";
      gbMAPGraph.Text = (string) pcMAP.Tag + " (Max " + max_MAP.ToString("F2") + "mmHg)";
      gbRPMGraph.Text = (string) pcRPM.Tag + " (Max " + max_rpm.ToString("F2") + ")";
      gbThrottleAngleGraph.Text = (string) pcThrottleAngle.Tag + " (Max " + max_throttle_angle.ToString("F2") + Convert.ToChar(176) + ")";

      pcBatteryVoltage.Scaling = (decimal) max_battery_voltage;
      pcIgnitionAdvance.Scaling = (decimal) max_ignition_advance;
      pcHorizontalInjectorDuration.Scaling = (decimal) max_injector_duration;
      pcRPM.Scaling = (decimal) max_rpm;
      pcWaterTemp.Scaling = (decimal) max_water_temp;
      pcAirTemp.Scaling = (decimal) max_air_temp;
      pcMAP.Scaling = (decimal) max_MAP;
      pcThrottleAngle.Scaling = (decimal) max_throttle_angle;
    }

    /// <summary>
    /// Shows a down arrow (character 8595) in the comms status label while receiving and clears it
    /// otherwise. Update repaints the form at once, so the indicator appears even if the UI thread
    /// stays busy right afterwards.
    /// </summary>
    private void ReceivingData(bool value)
    {
      tsslComms.Text = value ? Convert.ToChar(8595).ToString() : "";
      this.Update();
    }

    /// <summary>
    /// Same indicator with an up arrow (character 8593) for sending. Both methods share the one
    /// label, so the last call decides what shows.
    /// </summary>
    private void SendingData(bool value)
    {
      tsslComms.Text = value ? Convert.ToChar(8593).ToString() : "";
      this.Update();
    }

    /// <summary>
    /// Shows the shared dialog with the given text, or hides it and blanks its label; the same
    /// dialog instance is reused on every call.
    /// </summary>
    internal void DisplayDialog(string message, bool show)
    {
      if (show)
      {
        dialog.lblMessage.Text = message;
        dialog.Show();
      }
      else
      {
        dialog.lblMessage.Text = "";
        dialog.Hide();
      }
    }

    /// <summary>
    /// Appends a message to the status box and scrolls to it, writes it to the trace output, or
    /// both, as the two flags choose.
    /// </summary>
    private void DisplayMessage(string message, bool addtostatus, bool addtrace)
    {
      // Under Mono, scrolling the status box from another thread can hang the display connection,
      // so messages from the serial and polling threads are handed to the UI thread.
      if (InvokeRequired) { BeginInvoke(new SerialComms.Message(DisplayMessage), message, addtostatus, addtrace); return; }
      // Reached only on the UI thread. A call from another thread returns right after queuing, so
      // that caller does not wait for the text to appear.
      if (addtostatus)
      {
        rtbStatus.AppendText(message + "\r\n");
        rtbStatus.ScrollToCaret();
      }
      if (addtrace)
      {
        Trace.WriteLine(message);
      }
    }

    private string GetEXEVersion()
    {
      System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);
      string ver = fvi.FileVersion.Replace(',', '.');
      ver = ver.Replace(" ", "");
      return ver;
    }

    private void rtbStatus_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Double-clicking the status box clears it, as double-clicking the alarms box clears that
      // one.
      rtbStatus.Clear();
    }

    private void rtbAlarms_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      rtbAlarms.Clear();
    }

    /// <summary>
    /// Logs the new poll interval only once the form is visible, so setting the value during
    /// startup is not reported. The value is stored in the config entries as text. It is then
    /// applied to every chart whose checkbox at the same index is checked, since perfcharts and
    /// pccbs are matched by position.
    /// </summary>
    private void nudPollSpeed_ValueChanged(object sender, System.EventArgs e)
    {
      if (this.Visible)
        DisplayMessage("Update speed changed to " + (int)nudPollSpeed.Value + "ms", true, true);

      int val = (int)nudPollSpeed.Value;
      cfgfileentries[ccfgpollgraphspeed][0] = val.ToString();

      foreach (MitaTix.PerfChart pc in perfcharts)
      {
        if (pccbs[perfcharts.IndexOf(pc)].Checked)
        {
          SetNewPCTimerInterval(pc, val);
        }
      }
    }

    private void LoggingCBsCheckChanged(object sender, System.EventArgs e)
    {
      // Checkboxes positioned beyond the chart count have no chart and are ignored.
      if (pccbs.IndexOf((CheckBox)sender) >= perfcharts.Count)
        return;
      // The chart at the sender's position in pccbs is handed to SetNewPCTimerMode with true.
      MitaTix.PerfChart pc = perfcharts[pccbs.IndexOf((CheckBox)sender)];
      SetNewPCTimerMode(pc, true);
    }

    private static float CelsiusToFahrenheit(float c)
    {
      // Example: 100 gives 212, and -40 gives -40.
      return ((1.8f * c) + 32);
    }

    /// <summary>
    /// Gives each splitter its own context menu with two items wired to the same click handler. The
    /// first item carries that splitter in its Tag and the second a null Tag. Apart from the
    /// caption, the Tag is the only thing that separates a single reset from a reset of all.
    /// </summary>
    private void SetSplittersCMSs()
    {
      ContextMenuStrip cms;
      ToolStripMenuItem tsmi;

      foreach (SplitContainer split in splitters)
      {
        cms = new ContextMenuStrip();

        tsmi = new ToolStripMenuItem(ccmsreset);
        tsmi.Tag = split;
        tsmi.ToolTipText = "Resets the splitter to as designed location";
        tsmi.Click += new EventHandler(CMSSplitters_Click);
        cms.Items.Add(tsmi);

        tsmi = new ToolStripMenuItem(ccmsresetall);
        tsmi.Tag = null;
        tsmi.ToolTipText = "Resets all the splitters to as designed location";
        tsmi.Click += new EventHandler(CMSSplitters_Click);
        cms.Items.Add(tsmi);

        split.ContextMenuStrip = cms;
      }
    }
  }
}
