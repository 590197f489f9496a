// Stands in for the third-party Twofish cipher (TwoFishCrypto.Twofish, a SymmetricAlgorithm) that Norvedex.Pms.Business's MellerixImporter
// calls: new Twofish(), Mode, CreateDecryptor(key, iv) and the transform's TransformBlock. The cipher is BouncyCastle's
// TwofishEngine (NuGet BouncyCastle.Cryptography), in CBC when Mode is CBC and block by block otherwise; no padding.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace TwoFishCrypto
{
	public class Twofish : SymmetricAlgorithm
	{
		public Twofish()
		{
			BlockSizeValue = 128;
			KeySizeValue = 256;
			LegalBlockSizesValue = new[] { new KeySizes(128, 128, 0) };
			LegalKeySizesValue = new[] { new KeySizes(128, 256, 64) };
		}

		public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
		{
			return new Transform(Mode == CipherMode.CBC ? new CbcBlockCipher(new TwofishEngine()) : (IBlockCipher)new TwofishEngine(), false, rgbKey, rgbIV);
		}

		// Required by SymmetricAlgorithm; MellerixImporter only decrypts.
		public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV) { throw new NotSupportedException(); }
		public override void GenerateIV() { throw new NotSupportedException(); }
		public override void GenerateKey() { throw new NotSupportedException(); }

		/// <summary>Runs whole 16-byte blocks through the cipher, keeping the CBC chain from one call to the next.</summary>
		private class Transform : ICryptoTransform
		{
			private readonly IBlockCipher _cipher;

			public Transform(IBlockCipher cipher, bool encrypt, byte[] key, byte[] iv)
			{
				_cipher = cipher;
				ICipherParameters parameters = new KeyParameter(key);
				_cipher.Init(encrypt, cipher is CbcBlockCipher ? new ParametersWithIV(parameters, iv) : parameters);
			}

			public int InputBlockSize { get { return 16; } }
			public int OutputBlockSize { get { return 16; } }
			public bool CanTransformMultipleBlocks { get { return true; } }
			public bool CanReuseTransform { get { return false; } }

			public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
			{
				int done = 0;
				for (; done + 16 <= inputCount; done += 16)
				{
					_cipher.ProcessBlock(inputBuffer, inputOffset + done, outputBuffer, outputOffset + done);
				}
				return done;
			}

			public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
			{
				byte[] output = new byte[inputCount - inputCount % 16];
				TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
				return output;
			}

			public void Dispose()
			{
			}
		}
	}
}
